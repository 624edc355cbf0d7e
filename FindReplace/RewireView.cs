/*
 * Shows the rewire option panel on the left, a splitter, and a cross-reference grid filling the
 * rest. ShowResult loads a list of objects into the grid and keeps them in selectedObjectList.
 * PreviewRewireToString then runs each kept object through MatchOptions. For each match it writes
 * the new tag name, target folder and keep-changes flag into the grid's cross-reference object. So
 * ShowResult must run before a preview can find anything. The constructor needs a context that
 * supplies an IManagerHost, from which Init fetches the cross-reference manager.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Manager;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    public class RewireView: Common.UI.Controls.UserControl
    {
        /// <summary>
        /// Objects from the last ShowResult call; the preview loops over these.
        /// </summary>
        internal ArrayList selectedObjectList = new ArrayList();
		internal ISnapIn inSnapIn;
		internal IContext context;
		internal IManagerHost managerHost;
		private System.Windows.Forms.Splitter splitter1;
		internal CrossRefGridView crossRefGridView;
        internal RewireOption rewireOption;
		/// <summary>
		/// Set by the owning RewireViewWithLabel after construction.
		/// </summary>
		internal RewireViewWithLabel rewireViewWithLabel;    
		internal CrossReferenceManager crossReferenceManager;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;
        public RewireView(IContext context, ISnapIn snapIn)
        {
            this.context = context;
            this.inSnapIn = snapIn;
            // managerHost must be set before Init, which reads the manager from it.
            this.managerHost = this.context.GetService( typeof(IManagerHost)) as IManagerHost;
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Out-of-memory is rethrown; any other failure is reported through the snap-in's
            // handler and leaves the view partly built.
            try
            {
                // The manager is looked up by the CrossRefObject type key only when none is set
                // yet.
                if (this.crossReferenceManager == null)
                {
                    this.crossReferenceManager = this.managerHost[typeof(CrossRefObject)] as CrossReferenceManager;
                }

                CrossRefObject crossRefObject = new CrossRefObject();
                crossRefObject.CrossRefManager = this.crossReferenceManager;

                // The grid shows used-by references with detailed info for the objects later
                // passed to ShowResult.
                crossRefGridView = new CrossRefGridView(this.context, this.inSnapIn, crossRefObject, CrossRefGridViewTypes.UsedBy | CrossRefGridViewTypes.DetailedInfo, null);
                crossRefGridView.SetAutoTestID("2B016525-92D2-4fb6-BD5E-FF468418DA69");
                rewireOption = new RewireOption(this);

                // Docking runs in reverse order of addition, so the left-docked panel, added last,
                // takes the far left. The splitter sits beside it and the grid, added first, fills
                // what remains.
                Controls.AddRange(new Control[] { crossRefGridView, splitter1, rewireOption });

                rewireOption.Dock = DockStyle.Left;
                splitter1.Dock = DockStyle.Left;
                crossRefGridView.Dock = DockStyle.Fill;
                // The splitter keeps the left panel at least 30 pixels wide and leaves at least
                // 200 for the grid.
                splitter1.MinSize = 30;
                splitter1.MinExtra = 200;

                // Sizes the children once right away, before any resize event arrives.
                this.OnResize(null);
                this.SetAutotestId("AAA68E09-D69B-45f3-A2E8-3C51961F2968");
                this.SetAutotestInfo("Rewire View");
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch ( System.Exception e )
            {
                FindReplaceSnapIn.HandleException( "RewireView:Init", this, e );
            }
        }

		/// <summary>
		/// Each child is taken out of this container before it is disposed, and its field is nulled
		/// so later null checks skip it.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (crossRefGridView!=null)
				{
					Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView.SafeRemoveControlFromContainer(this, crossRefGridView);
					crossRefGridView.Dispose();
					crossRefGridView=null;
				}

                if (rewireOption != null)
                {
                    Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView.SafeRemoveControlFromContainer(this, rewireOption);
                    rewireOption.Dispose();
                    rewireOption = null;
                }

                if (components != null)
				{
					this.components.Dispose();
				}
				this.inSnapIn = null;
			    this.managerHost = null;
				if(selectedObjectList != null)
				{
					selectedObjectList.Clear();
					selectedObjectList = null;
				}
				rewireViewWithLabel = null;
                crossReferenceManager = null;
            }
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		
		private void InitializeComponent()
		{ 
			this.splitter1 = new System.Windows.Forms.Splitter();
            // 
            // splitter1
            // 
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(5, 150);
            this.splitter1.TabIndex = 42;
            this.splitter1.TabStop = false;
            // 
            // RewireView
            // 
            this.AutoScroll = true;
            this.Name = "RewireView";
            this.Size = new System.Drawing.Size(408, 280);

		}
		#endregion

		#region Property
		public Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView CrossRefGridView
		{
			get
			{
				return crossRefGridView;
			}
		}

		/// <summary>
		/// Lets RewireViewWithLabel save the splitter position as a user setting.
		/// </summary>
		internal int SplitPosition
		{
			get
			{
                return splitter1.SplitPosition;
			}
			set
			{
                splitter1.SplitPosition = value;
            }
		}
		#endregion

		/// <summary>
		/// Lays the children out by hand: the panel keeps its width up to this control's width, and
		/// the grid starts at the panel's right edge and takes the rest, clamped at zero. For
		/// example, with a client width of 408 and a 300-wide panel, the grid sits at x 300 and is
		/// 108 wide; at a width of 250 the panel shrinks to 250 and the grid's width becomes 0.
		/// </summary>
		protected override void OnResize(EventArgs eventArgs)
		{
			if (rewireOption != null)
			{
				rewireOption.Size = new Size(Math.Min(rewireOption.Width, Width), ClientSize.Height);
			}
            if (crossRefGridView != null)
			{
                crossRefGridView.Location = new Point(rewireOption.Size.Width, 0);
                crossRefGridView.Size = new Size(Math.Max(ClientSize.Width - rewireOption.Size.Width, 0), ClientSize.Height);
			}
		}

		internal void OnCultureChanged(object sender, HmiObjectEventArgs args)
		{
            rewireOption.OnCultureChanged(sender, args);
        }

        internal void HideSplitter()
        {
            splitter1.Hide();
        }
        internal void ShowSplitter()
        {
            splitter1.Show();
        }
        
        internal void DoResize()
        {
            OnResize(null);
        }


        /// <summary>
        /// Converts the name pattern once, then records the new name, folder and keep-changes flag
        /// for every kept object that MatchOptions accepts. Objects that don't match are left as
        /// they are, and the grid is refreshed once at the end.
        /// </summary>
        internal void PreviewRewireToString(string namePattern, string replacePattern, RewireOptions rewireOptions)
        {
            string wildcardPattern = FindReplaceSnapIn.ConvertToRegexPattern(namePattern);
            string newNameString = "";
            foreach (IHmiObject hmiObject in selectedObjectList)
            {
                // Cleared for each object so one object's name never carries over to the next.
                newNameString = "";
                if (this.MatchOptions(hmiObject, rewireOptions, namePattern, wildcardPattern, replacePattern, ref newNameString))
                {
                    this.crossRefGridView.CrossRefObject.PutRewireToTagString(hmiObject.Handle, newNameString, rewireOptions.folderHandle, rewireOptions.keepChanges);
                }
            }
            this.crossRefGridView.Refresh();
        }

        /// <summary>
        /// Tells whether the object should be rewired and, when it should, sets newNameString.
        /// </summary>
        internal bool MatchOptions(IHmiObject hmiObject, RewireOptions rewireOptions, string namePattern, string wildcardPattern, string replacePattern, ref string newNameString)
        {
            System.Diagnostics.Debug.Assert(hmiObject != null);
            System.Diagnostics.Debug.Assert(rewireOptions != null);
            System.Diagnostics.Debug.Assert(namePattern != null);
            System.Diagnostics.Debug.Assert(wildcardPattern != null);
            System.Diagnostics.Debug.Assert(replacePattern != null);

            bool matched = false;

            // An object that nothing references is never rewired.
            if (hmiObject.BackReferences.Count == 0)
            {
                return false;
            }

            // An empty pattern matches every referenced object, and each takes the replace pattern
            // as its new name; with an empty pattern and replace text "Tag_1", all of them get
            // "Tag_1".
            if (namePattern == "")
            {
                newNameString = replacePattern;
                return true;
            }

            string prefix = "";
            string objectName = hmiObject.Name;
            // FindStringPosition gives a negative value when the pattern is not found under the
            // case, whole-word and wildcard settings; only a hit computes the new name.
            if (FindReplaceSnapIn.FindStringPosition(objectName, "", "", namePattern, ref prefix, rewireOptions.wholeWordOnly, rewireOptions.matchCase, rewireOptions.useWildcard, true) >= 0)
            {
                matched = true;
                int unreplaced = 0;
                newNameString = FindReplaceSnapIn.GetNewString(objectName, namePattern, replacePattern, rewireOptions.wholeWordOnly, rewireOptions.matchCase, rewireOptions.useWildcard, ref unreplaced);
            }
            return matched;
        }

        /// <summary>
        /// Clears the grid, runs the cross-reference for the new list and collapses it. It then
        /// replaces the kept selection with the list's items, so later previews act on these
        /// objects.
        /// </summary>
        internal void ShowResult(ArrayList objectList)
        {
            this.crossRefGridView.Clear();
            crossRefGridView.CrossRefObject.DoCrossReference(objectList);
            this.crossRefGridView.CollapseAll();
            selectedObjectList.Clear();
            selectedObjectList.AddRange(objectList);
        }
    }
}
