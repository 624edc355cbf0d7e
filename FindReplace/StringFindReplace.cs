/*
 * Runs a modeless find-and-replace dialog that collects a search string, an optional replacement
 * and three options (match case, whole word, wildcard) and passes them to the owning snap-in,
 * which does the actual searching and replacing. One form serves both modes, and whether the
 * Replace All button is visible is the mode flag. ShowFindDialog hides the replacement row,
 * ShowReplaceDialog shows it, and both call AdjustPosition to restack the buttons and resize the
 * form. The dialog shares state with the snap-in through its fields: option flags, the history
 * lists, the current combo text, captured and the reset flag. The dialog reads these on load,
 * writes them back on text change and on close, and recomputes button enabling through
 * ReplaceButtonState whenever the text, mode or activation changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Label = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label;
using Button = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button;
using CheckBox = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
	/// <summary>
	/// Also implements the help-object interface, so the help service can ask the form for its help
	/// key, a help string that depends on the mode, and its rectangle.
	/// </summary>
	public class StringFindReplace : UTAHForm, IHmiHelpObjectSupport
	{
        /// <summary>
        /// Does the actual find and replace work and holds the shared history and option state; it
        /// is set in the constructor and cleared in Dispose.
        /// </summary>
        private FindReplaceSnapIn findReplaceSnapIn = null;
        private ISnapInHost snapInHost = null;
        /// <summary>
        /// Service provider used to look up the help service and the workbench frame that owns the
        /// dialog.
        /// </summary>
        private IContext context = null;
        /// <summary>
        /// Localized captions filled by InitStrings; stringReplace is the base text of the Replace
        /// button, with "&gt;&gt;" appended in find mode.
        /// </summary>
        private string stringReplace = "";
        private string stringReplaceAll = "";
        private string strReplaceAllComplete = "";
        private string strReplacementMade = "";

        private Label label1;
        private Label label2;
        private ComboBoxX comboBoxFind;
        private ComboBoxX comboBoxReplace;
        private Button buttonReplace;
        private Button buttonReplaceAll;
        private Button buttonClose;
        private Button buttonFindNext;
        private GroupBox groupBox1;
        private CheckBox checkBoxMatchCase;
        private CheckBox checkBoxWildcard;
        private CheckBox checkBoxWholeWord;
 
        /// <summary>
        /// One help key shared by the form and every control registered with the help service.
        /// </summary>
        private string helpKey = "FINDREPLACE_FINDREPLACESNAPIN_FINDREPLACEDIALOG";
        private string strFindDialog = "";
        private string strReplaceDialog = "";
 
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Makes Dispose do its work only once.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Vertical gap in pixels from the top of the last visible combo box to the top of the
        /// options group box, used by AdjustPosition.
        /// </summary>
        private int YDistanceBetweenControls = 24;

		/// <summary>
		/// InitializeComponent must run before Init, because Init reads control texts, measures
		/// them against the window handle and sets up the controls. The snap-in must also be stored
		/// first, because InitCheckBoxEtc reads its option and history fields.
		/// </summary>
		public StringFindReplace(IContext context, FindReplaceSnapIn snapIn, ISnapInHost snapInHost)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.context = context;
            findReplaceSnapIn = snapIn;
            this.snapInHost = snapInHost;

            Init();

            // KeyDown is hooked on the form and on each focusable child, so F3, Enter and Escape
            // work whichever control has focus; Dispose removes every one of these hooks.
            this.KeyDown += OnKeyDownEvent;
            this.comboBoxFind.KeyDown += OnKeyDownEvent;
            this.comboBoxReplace.KeyDown += OnKeyDownEvent;
            this.buttonFindNext.KeyDown += OnKeyDownEvent;
            this.buttonReplace.KeyDown += OnKeyDownEvent;
            this.buttonClose.KeyDown += OnKeyDownEvent;
            this.buttonReplaceAll.KeyDown += OnKeyDownEvent;
            this.checkBoxMatchCase.KeyDown += OnKeyDownEvent;
            this.checkBoxWholeWord.KeyDown += OnKeyDownEvent;
            this.checkBoxWildcard.KeyDown += OnKeyDownEvent;
        }

        /// <summary>
        /// Init the whole StringFindRelace
        /// </summary>
        private void Init()
        {
            // Strings and resource layout come first, so the measuring in FitControlsToTexts works
            // on the localized texts.
            InitStrings();

            // Both combo boxes cap typed input at the snap-in's MAX_STRING_LENGTH.
            this.comboBoxFind.Properties.CaseSensitiveSearch = true;
           this.comboBoxFind.Properties.MaxLength = FindReplaceSnapIn.MAX_STRING_LENGTH;
           this.comboBoxReplace.Properties.CaseSensitiveSearch = true;
          this.comboBoxReplace.Properties.MaxLength = FindReplaceSnapIn.MAX_STRING_LENGTH;
            // Overrides the designer default (wildcard checked) with the snap-in's saved options
            // and fills the history lists; Load calls it again.
            InitCheckBoxEtc();

            // These handlers are attached after InitCheckBoxEtc, so setting the combo text there
            // does not yet raise OnComboBoxFindTextChanged.
            this.Activated += OnActivateDialog;
            this.Closing += OnClosingDialog;
            this.comboBoxFind.TextChanged += OnComboBoxFindTextChanged;

            SetupAutoTest();
            RegisterHelpInterface();
        }

        /// <summary>
        /// Call GetMultiLanguageString to initialize strings
        /// </summary>
        private void InitStrings()
        {
            // All localized texts are fetched through GetMultiLanguageString, which resolves them
            // each time, so calling InitStrings again from OnCultureChanged picks up the new
            // language.
            strReplaceAllComplete = GetMultiLanguageString("replaceAllComplete");
            strReplacementMade = GetMultiLanguageString("replacementMade");
            strFindDialog = GetMultiLanguageString("findDialog.ToolTipText");
            strReplaceDialog = GetMultiLanguageString("replaceDialog.ToolTipText");

            stringReplace = GetMultiLanguageString("buttonReplace.Text");
            stringReplaceAll = GetMultiLanguageString("messageReplaceAllCaption");

			// For each control, looks up the "<Name>.Text", "<Name>.Location" and "<Name>.Size"
			// resources and applies only those that exist. For example, buttonClose reads
			// "buttonClose.Text"; a missing entry returns null and leaves the control as it is.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StringFindReplace));

            foreach(Control theControl in this.Controls)
            {
                string name = theControl.Name + ".Text";
                string s = resources.GetString(name);
                if(s != null)
                    theControl.Text = s;
                name = theControl.Name + ".Location";
                
                object theObject = resources.GetObject(name);
                if(theObject != null)
                {
                    theControl.Location = (Point)theObject;
                }
                name = theControl.Name + ".Size";
                
                theObject = resources.GetObject(name);
                if(theObject != null)
                {
                    theControl.Size = (Size)theObject;
                }
            }
            // The three check boxes are children of groupBox1, not of the form, so the first loop
            // does not reach them and they need this second pass.
            foreach(Control theControl in groupBox1.Controls)
            {
                string name = theControl.Name + ".Text";
                string s = resources.GetString(name);
                if(s != null)
                    theControl.Text = s;
                name = theControl.Name + ".Location";
                
                object theObject = resources.GetObject(name);
                if(theObject != null)
                {
                    theControl.Location = (Point)theObject;
                }
                name = theControl.Name + ".Size";
                
                theObject = resources.GetObject(name);
                if(theObject != null)
                {
                    theControl.Size = (Size)theObject;
                }
            }

            // Layout is redone after the resource values are applied, since those may have reset
            // positions and sizes.
            FitControlsToTexts();
            bool forFind = true;
            // A visible Replace All button means the dialog is in replace mode.
            if(this.buttonReplaceAll.Visible)   // dialog show in "replace" 
            {
                forFind = false;
                this.buttonReplace.Text = stringReplace;
                this.Text = GetMultiLanguageString("Replace");
            }
            else
            {
                // In find mode, ">>" marks that Replace expands the dialog into replace mode
                // instead of replacing (see buttonReplace_Click).
                this.buttonReplace.Text = stringReplace + ">>";
                this.Text = GetMultiLanguageString("Find");
            }
            // Restacks the buttons vertically and sets the client height for the chosen mode.
            AdjustPosition(forFind);
        }

        /// <summary>
        /// Init some control's positions
 		/// </summary>
        private void FitControlsToTexts()
        {
            // Reading Handle creates the window handle if it does not exist yet; no resizing
            // happens without a Graphics object.
            Graphics graph = Graphics.FromHwnd(this.Handle);
            if(graph == null)
                return;

            // set combobox's left
            SizeF theSize = graph.MeasureString(label1.Text, label1.Font);
            SizeF s = graph.MeasureString(label2.Text, label2.Font);
            // Both labels get the wider measured text width plus 1, and both combo boxes start 10
            // px right of the labels. For example, widths of 40.3 and 55.8 give side = 56.
            int side = (int)Math.Max(theSize.Width, s.Width) + 1;
            label1.Width = label2.Width = side;
            comboBoxFind.Left = comboBoxReplace.Left = label1.Right + 10;

            // adjust check boxes' width and position
            theSize = graph.MeasureString(checkBoxMatchCase.Text, checkBoxMatchCase.Font);
            s = graph.MeasureString(checkBoxWholeWord.Text, checkBoxWholeWord.Font);
            // side becomes the widest of the three check box texts plus 18 pixels, and is used as
            // one column width for the options.
            side = (int)Math.Max(theSize.Width, s.Width);
            s = graph.MeasureString(checkBoxWildcard.Text, checkBoxWildcard.Font);
            side = (int)Math.Max(side, s.Width);
            side += 18;
            // If the combo boxes reach farther right than two option columns plus 15 px, the group
            // box stretches to the combo's right edge and the check boxes share the extra width.
            // Otherwise the group box is sized to two columns, and the combo boxes are resized to
            // end at the group box's right edge. In both cases the wildcard box sits 5 px right of
            // match case.
            if(this.comboBoxFind.Right > this.groupBox1.Left + this.checkBoxMatchCase.Right + side * 2 + 15)
            {  // 3 check boxes take 2 rows
                this.groupBox1.Width = this.comboBoxFind.Right - this.groupBox1.Left;
                // Example: with comboBoxFind.Right = 300 and side = 100, width = 100 + (300 - 215)
                // / 2 = 142, using integer division.
                int width = side + (this.comboBoxFind.Right - side * 2 - 15)/2;
                this.checkBoxMatchCase.Width = this.checkBoxWholeWord.Width = this.checkBoxWildcard.Width = width;
                this.checkBoxWildcard.Left = this.checkBoxMatchCase.Right + 5;
            }
            else
            {  // 3 check boxes take 3 rows
                this.groupBox1.Width = side * 2 + 15 + this.checkBoxMatchCase.Left;
                this.checkBoxMatchCase.Width = this.checkBoxWholeWord.Width = this.checkBoxWildcard.Width = side;
                this.checkBoxWildcard.Left = this.checkBoxMatchCase.Right + 5;
       
                // Keeps the right edges of the combo boxes aligned with the option group so the
                // buttons can be placed after both.
                this.comboBoxFind.Width = this.comboBoxReplace.Width = this.groupBox1.Right - this.comboBoxFind.Left;
            }

            // adjust buttons' position
            theSize = graph.MeasureString(this.buttonFindNext.Text, this.buttonFindNext.Font);
            s = graph.MeasureString(this.buttonReplace.Text, this.buttonReplace.Font);
            // All four buttons get one common width, the widest of their texts plus 18, and start
            // 16 px right of the combo boxes. The Graphics object is disposed after the last
            // measurement.
            side = (int)Math.Max(theSize.Width, s.Width);
            theSize = graph.MeasureString(this.buttonReplaceAll.Text, this.buttonReplaceAll.Font);
            side = (int)Math.Max(theSize.Width, side);
            theSize = graph.MeasureString(this.buttonClose.Text, this.buttonClose.Font);
            side = (int)Math.Max(theSize.Width, side);
            graph.Dispose();
            this.buttonClose.Left = this.buttonFindNext.Left = this.buttonReplace.Left = this.buttonReplaceAll.Left =
                this.comboBoxFind.Right+16;
            this.buttonClose.Width = this.buttonFindNext.Width = this.buttonReplace.Width = this.buttonReplaceAll.Width =
                side + 18;
            // Only the width is set here; AdjustPosition sets the client height.
            this.ClientSize = new System.Drawing.Size(this.buttonClose.Right + 8, this.ClientSize.Height);
        }
        /// <summary>
        /// Shift 4 buttons to right to expand the width
        /// </summary>
        /// <param name="moveRight"></param>
        private void ShiftButtonsToRight(int moveRight)
        {
            this.buttonClose.Left += moveRight;
            this.buttonFindNext.Left += moveRight;
            this.buttonReplace.Left += moveRight;
            this.buttonReplaceAll.Left += moveRight;
        }
        /// <summary>
        /// Enlarge all 4 buttons
        /// </summary>
        /// <param name="moveRight"></param>
        private void EnlargeButtons(int moveRight)
        {
            this.buttonClose.Width += moveRight;
            this.buttonFindNext.Width += moveRight;
            this.buttonReplace.Width += moveRight;
            this.buttonReplaceAll.Width += moveRight;
        }
        /// <summary>
        /// Enlarge option GroupBox
        /// </summary>
        /// <param name="moveRight"></param>
        private void EnlargeOptionGroup(int moveRight)
        {
            this.groupBox1.Width += moveRight;
            this.checkBoxMatchCase.Width += moveRight/2;
            this.checkBoxWholeWord.Width += moveRight/2;
            this.checkBoxWildcard.Width += moveRight/2;
            this.checkBoxWildcard.Left += moveRight/2;
        }
        /// <summary>
        /// Init check boxes' states, init combobox
        /// </summary>
        private void InitCheckBoxEtc()
        {
            checkBoxMatchCase.Checked = findReplaceSnapIn.stringSearchOption.MatchCase;
            checkBoxWholeWord.Checked = findReplaceSnapIn.stringSearchOption.WholeWord;
            checkBoxWildcard.Checked = findReplaceSnapIn.stringSearchOption.UseWildcard;

            // init combobox
            comboBoxFind.Items.Clear();
            comboBoxReplace.Items.Clear();
            // Each history list is walked backwards, so its last entry, the most recently added,
            // appears first. For example, [a, b, c] fills the combo as c, b, a, which matches the
            // Add-to-list, Insert-at-0 pairing used after Replace.
            for(int count = findReplaceSnapIn.findTextList.Count-1; count >= 0; count--)
            {
                comboBoxFind.Items.Add(findReplaceSnapIn.findTextList[count]);
            }
            for(int count = findReplaceSnapIn.replaceTextList.Count-1; count >= 0; count--)
            {
                comboBoxReplace.Items.Add(findReplaceSnapIn.replaceTextList[count]);
            }

            // Restores the search text the snap-in last saw in the combo.
            comboBoxFind.Text = findReplaceSnapIn.stringInCombo;
        }
        /// <summary>
        /// Setup autoTestValue for controls
        /// </summary>
        private void SetupAutoTest()
        {
            // These fixed identifiers and descriptions let automated UI tests find the form and
            // its controls.
            SetAutotestId("F57A98D6-B506-47ce-9D90-BD083D49B8DD");
            SetAutotestInfo("string find replace dialog");
            this.buttonClose.SetAutotestId("CF42AE26-286B-4836-A3E3-D84B400AE06C");
            this.buttonClose.SetAutotestInfo("auto-test button close");
            this.buttonFindNext.SetAutotestId("CF38ED26-0441-41ec-BE13-3C794EAE7A7C");
            this.buttonFindNext.SetAutotestInfo("auto-test buttonFindNext");
            this.buttonReplace.SetAutotestId("D1E9252B-D4DC-4ba0-A144-D36CA3900783");
            this.buttonReplace.SetAutotestInfo("auto-test buttonReplace");
            this.buttonReplaceAll.SetAutotestId("FEA9C6FF-7206-46d7-8C10-EAC24D2C8208");
            this.buttonReplaceAll.SetAutotestInfo("auto-test buttonReplaceAll");
            this.checkBoxMatchCase.SetAutotestId("689AA43F-6E2C-415c-B097-81336EE3F48C");
            this.checkBoxMatchCase.SetAutotestInfo("auto-test checkBoxMatchCase");
            this.checkBoxWholeWord.SetAutotestId("565AAF23-CA03-46c3-A4FD-A5D607EA5FD3");
            this.checkBoxWholeWord.SetAutotestInfo("auto-test checkBoxWholeWord");
            this.checkBoxWildcard.SetAutotestId("7CCD0F04-D085-45a6-9181-610317F8D22B");
            this.checkBoxWildcard.SetAutotestInfo("auto-test checkBoxWildcard");
        }
        /// <summary>
        /// Register find replace dialog's context help
        /// </summary>
        private void RegisterHelpInterface()
        {
            // When no help service is available, no context help is registered. Otherwise the form
            // itself is registered, and each button, combo box and the option group are registered
            // with the shared key and their own tooltip resource. The labels are not registered
            // individually.
            IHmiHelp helpService = (IHmiHelp)context.GetService(typeof(IHmiHelp));
           if(helpService != null)
            {
                helpService.RegisterHelpInterface(this);
                MultiLanguageString aStr;
                // Register help key string for context help
                aStr = new MultiLanguageString("buttonClose.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(buttonClose, helpKey, aStr);
                aStr = new MultiLanguageString("buttonFindNext.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(buttonFindNext, helpKey, aStr);
                aStr = new MultiLanguageString("buttonReplace.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(buttonReplace, helpKey, aStr);
               aStr = new MultiLanguageString("buttonReplaceAll.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(buttonReplaceAll, helpKey, aStr);
                aStr = new MultiLanguageString("groupBox1.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(groupBox1, helpKey, aStr);
                aStr = new MultiLanguageString("comboBoxFind.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(comboBoxFind, helpKey, aStr);
                aStr = new MultiLanguageString("comboBoxReplace.ToolTipText", typeof(StringFindReplace));
                helpService.RegisterHelp(comboBoxReplace, helpKey, aStr);
            }
        }
   
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // A repeat call returns at once, which also skips base.Dispose.
            if(isDisposed)
                return;

            // Detaches every handler attached in the constructor, Init and InitializeComponent.
            // Removing a freshly built EventHandler works because delegates compare equal when
            // their target and method match.
            if(disposing)
            {
                this.KeyDown -= OnKeyDownEvent;
                if(this.comboBoxFind != null)
                {
                    this.comboBoxFind.KeyDown -= OnKeyDownEvent;
                    this.comboBoxFind.TextChanged -= OnComboBoxFindTextChanged;
                }
                if(this.comboBoxReplace != null)
                {
                    this.comboBoxReplace.KeyDown -= OnKeyDownEvent;
                }
                if(this.buttonFindNext != null)
                {
                    this.buttonFindNext.KeyDown -= OnKeyDownEvent;
                    this.buttonFindNext.Click -= new System.EventHandler(this.buttonFindNext_Click);
                }
                if(this.buttonReplace != null)
                {
                    this.buttonReplace.KeyDown -= OnKeyDownEvent;
                    this.buttonReplace.Click -= new System.EventHandler(this.buttonReplace_Click);
                }
                if(this.buttonClose != null)
                {
                    this.buttonClose.KeyDown -= OnKeyDownEvent;
                    this.buttonClose.Click -= new System.EventHandler(this.buttonClose_Click);
                }
                if(this.buttonReplaceAll != null)
                {
                    this.buttonReplaceAll.KeyDown -= OnKeyDownEvent;
                    this.buttonReplaceAll.Click -= new System.EventHandler(this.buttonReplaceAll_Click);
                }
                if(this.checkBoxMatchCase != null)
                {
                    this.checkBoxMatchCase.KeyDown -= OnKeyDownEvent;
                }
                if(this.checkBoxWholeWord != null)
                {
                    this.checkBoxWholeWord.KeyDown -= OnKeyDownEvent;
                }
                if(this.checkBoxWildcard != null)
                {
                    this.checkBoxWildcard.KeyDown -= OnKeyDownEvent;
                }
                this.Activated -= OnActivateDialog;
                this.Closing -= OnClosingDialog;
             this.Load -= new System.EventHandler(this.StringFindReplace_Load);

                // Must come before context is set to null, since the help service is looked up
                // through it.
                IHmiHelp helpService = (IHmiHelp)context.GetService(typeof(IHmiHelp));
                if(helpService != null)
                {
                    helpService.UnregisterHelp(this);
                }

                // The combo boxes are taken out of the form's controls through the
                // CrossRefGridView helper, then disposed and nulled.
                if (comboBoxFind != null)
                {
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxFind);
                    comboBoxFind.Dispose();
                    comboBoxFind = null;
                }
                if(comboBoxReplace != null)
                {
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxReplace);
                    comboBoxReplace.Dispose();
                    comboBoxReplace = null;
                }

                if( components != null )
                    components.Dispose();

                // References to the snap-in, context and host are dropped, and isDisposed is set
                // only on the disposing path.
                findReplaceSnapIn = null;
                context = null;
                snapInHost = null;
                isDisposed = true;
            }
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringFindReplace));
			this.label1 = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
			this.label2 = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
			this.comboBoxFind = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
			this.comboBoxReplace = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
			this.buttonFindNext = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
			this.buttonReplace = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
			this.buttonReplaceAll = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
			this.buttonClose = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxMatchCase = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
			this.checkBoxWildcard = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
			this.checkBoxWholeWord = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFind.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxReplace.Properties)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.Black;
			this.label1.Image = null;
			this.label1.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label1.ImageIndex = 0;
			this.label1.Name = "label1";
			this.label1.TabStop = false;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.Black;
			this.label2.Image = null;
			this.label2.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.label2.ImageIndex = 0;
			this.label2.Name = "label2";
			this.label2.TabStop = false;
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxFind
			// 
			resources.ApplyResources(this.comboBoxFind, "comboBoxFind");
			this.comboBoxFind.Name = "comboBoxFind";
			// 
			// comboBoxReplace
			// 
			resources.ApplyResources(this.comboBoxReplace, "comboBoxReplace");
			this.comboBoxReplace.Name = "comboBoxReplace";
			// 
			// buttonFindNext
			// 
			this.buttonFindNext.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonFindNext, "buttonFindNext");
			this.buttonFindNext.IsSelectable = true;
			this.buttonFindNext.Name = "buttonFindNext";
			this.buttonFindNext.UseVisualStyleBackColor = false;
			this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
			// 
			// buttonReplace
			// 
			this.buttonReplace.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonReplace, "buttonReplace");
			this.buttonReplace.IsSelectable = true;
			this.buttonReplace.Name = "buttonReplace";
			this.buttonReplace.UseVisualStyleBackColor = false;
			this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
			// 
			// buttonReplaceAll
			// 
			this.buttonReplaceAll.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonReplaceAll, "buttonReplaceAll");
			this.buttonReplaceAll.IsSelectable = true;
			this.buttonReplaceAll.Name = "buttonReplaceAll";
			this.buttonReplaceAll.UseVisualStyleBackColor = false;
			this.buttonReplaceAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.IsSelectable = true;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = false;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBoxMatchCase);
			this.groupBox1.Controls.Add(this.checkBoxWildcard);
			this.groupBox1.Controls.Add(this.checkBoxWholeWord);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// checkBoxMatchCase
			// 
			this.checkBoxMatchCase.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.checkBoxMatchCase, "checkBoxMatchCase");
			this.checkBoxMatchCase.Name = "checkBoxMatchCase";
			this.checkBoxMatchCase.UseVisualStyleBackColor = false;
			// 
			// checkBoxWildcard
			// 
			this.checkBoxWildcard.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxWildcard.Checked = true;
			this.checkBoxWildcard.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxWildcard, "checkBoxWildcard");
			this.checkBoxWildcard.Name = "checkBoxWildcard";
			this.checkBoxWildcard.UseVisualStyleBackColor = false;
			// 
			// checkBoxWholeWord
			// 
			this.checkBoxWholeWord.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.checkBoxWholeWord, "checkBoxWholeWord");
			this.checkBoxWholeWord.Name = "checkBoxWholeWord";
			this.checkBoxWholeWord.UseVisualStyleBackColor = false;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonReplaceAll);
			this.Controls.Add(this.buttonReplace);
			this.Controls.Add(this.buttonFindNext);
			this.Controls.Add(this.comboBoxReplace);
			this.Controls.Add(this.comboBoxFind);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "StringFindReplace";
			this.Load += new System.EventHandler(this.StringFindReplace_Load);
			((System.ComponentModel.ISupportInitialize)(this.comboBoxFind.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxReplace.Properties)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Builds a MultiLanguageString bound to this type's resources and converts it to text, so
        /// the result follows the current language at the time of the call.
        /// </summary>
        private string GetMultiLanguageString(string resID)
        {
            MultiLanguageString theStr = new MultiLanguageString(resID, typeof(StringFindReplace));
            return theStr.ToString();
        }
        /// <summary>
        /// True in replace mode, where Replace All is visible.
        /// </summary>
        public bool IsReplace
        {
            get { return this.buttonReplaceAll.Visible; }
        }
        /// <summary>
        /// Switches the same instance into find mode. The form is shown owned by the workbench main
        /// window only if it is not already visible; otherwise only its layout and captions change.
        /// </summary>
        internal void ShowFindDialog()
        {
            this.label2.Hide();
            this.comboBoxReplace.Hide();
            this.buttonReplaceAll.Hide();
            this.buttonReplace.Text = stringReplace + ">>";
            this.Text = GetMultiLanguageString("Find");

            AdjustPosition(true);
            this.ShowInTaskbar = false;
            if (!this.Visible)
            {
                this.Show(GetParentForm());
            }

            this.comboBoxFind.Focus();
            ReplaceButtonState();
        }

        /// <summary>
        /// Returns null when no workbench frame service exists, and Show then opens the dialog
        /// without an owner.
        /// </summary>
        private IWin32Window GetParentForm()
        {
            IWorkbenchFrame frame = context.GetService(typeof(IWorkbenchFrame)) as IWorkbenchFrame;

            IWin32Window parent = null;

            if (frame != null)
            {
                parent = frame.MainWindow;
            }
            return parent;

        }
        /// <summary>
        /// Switches into replace mode, which is the mirror of ShowFindDialog. It is also the step
        /// taken when Replace is pressed in find mode.
        /// </summary>
        internal void ShowReplaceDialog()
        {
            this.label2.Show();
            this.comboBoxReplace.Show();
            this.buttonReplaceAll.Show();
            this.buttonReplace.Text = stringReplace;
            this.Text = GetMultiLanguageString("Replace");

            AdjustPosition(false);
            this.ShowInTaskbar = false;
            if(!this.Visible)
            {
                this.Show(GetParentForm());
            }

            this.comboBoxFind.Focus();
            ReplaceButtonState();
         }
        /// <summary>
        /// Adjust position of controls for find or find-replace dialog
        /// </summary>
        /// <param name="forFind"></param>
        private void AdjustPosition(bool forFind)
        {
            int rows = 3;
            int top = this.comboBoxFind.Location.Y;
            if(!forFind)
            {
                rows = 4;
                top = this.comboBoxReplace.Location.Y;
            }
            this.groupBox1.Top = top + YDistanceBetweenControls;

            // Example: group bottom 120, Find Next top 10, button height 23, rows 3: dis = (120 -
            // 69 - 10) / 2 = 20. Replace then goes at 53, Close at 96, and Close ends at 119, with
            // the integer-division remainder left at the bottom.
            int dis = (this.groupBox1.Bottom - rows * this.buttonFindNext.Height - this.buttonFindNext.Top)/(rows - 1);
            this.buttonReplace.Top = this.buttonFindNext.Bottom + dis;
            if(forFind)
            {
                // In find mode Replace All keeps its old position, but it is hidden.
                this.buttonClose.Top = this.buttonReplace.Bottom + dis;
            }
            else
            {
                this.buttonReplaceAll.Top = this.buttonReplace.Bottom + dis;
                this.buttonClose.Top = this.buttonReplaceAll.Bottom + dis;
            }

            // The form is sized to the Close button plus an 8 px margin, since Close is always the
            // lowest and rightmost button.
            this.ClientSize = new System.Drawing.Size(this.buttonClose.Right + 8, this.buttonClose.Bottom + 8);
        }
        /// <summary>
        /// Puts the text at the top of the history without checking for an existing copy. The text
        /// is assigned only when it differs, so an equal value is not reassigned.
        /// </summary>
        internal void AddFindString(string text)
        {
            comboBoxFind.Items.Insert(0, text);
            if(comboBoxFind.Text != text)
                comboBoxFind.Text = text;
        }
        /// <summary>
        /// Moves the text to the top of the history. If it is already listed, one equal entry is
        /// removed first, so an entry that exists once is not duplicated.
        /// </summary>
        internal void ShiftString(string text)
        {
            string theOld = null;
            foreach(string theStr in comboBoxFind.Items)
            {
                if(theStr == text)
                {
                    theOld = theStr;
                }
            }
            if(theOld != null)
            {
                comboBoxFind.Items.Remove(theOld);
            }
            comboBoxFind.Items.Insert(0, text);
            comboBoxFind.Text = text;
         }
        /// <summary>
        /// Set search text
        /// </summary>
        /// <param name="str"></param>
        internal void SetString(string str)
        {
            if(comboBoxFind.Text != str)
                comboBoxFind.Text = str;
            findReplaceSnapIn.captured = "";
            ReplaceButtonState();

        }
        /// <summary>
        /// Set state of find button, find-next button and replace ALl button
        /// </summary>
       internal void ReplaceButtonState()
        {
            // initially all 3 buttons are enabled
            this.buttonReplace.Enabled = true;
            this.buttonFindNext.Enabled = true;
            this.buttonReplaceAll.Enabled = true;

            // init enable/disable buttons according to find/replace dlg or find dlg
            if (this.buttonReplaceAll.Visible) //this is Replace my dlg
            {
                if (findReplaceSnapIn.GetTransactionHost() == null
                    || !findReplaceSnapIn.CanReplaceCurrentSelection())
                {
                    this.buttonReplace.Enabled = false;
                    this.buttonReplaceAll.Enabled = false;
                }


                // Find: no text
                if (this.comboBoxFind.Text.Length == 0)
                {
                    this.buttonFindNext.Enabled = false;
                    this.buttonReplace.Enabled = false;
                    this.buttonReplaceAll.Enabled = false;
                }
            }
            else
            {   // find dlg
                // Find no text
                if(this.comboBoxFind.Text.Length == 0)
                {
                    this.buttonFindNext.Enabled = false;
                }

                if(!findReplaceSnapIn.CanReplaceCurrentView())
                {
                    this.buttonReplace.Enabled = false;
                    this.buttonReplaceAll.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Hide this dialog
        /// </summary>
		private void buttonClose_Click(object sender, System.EventArgs eventArgs)
		{
            // Hides the dialog instead of closing it, so the same instance is reused by later Show
            // calls. Hiding does not raise Closing, so OnClosingDialog does not save the options
            // here.
            this.Hide();
		}
        /// <summary>
        /// Find the specify string, text, matchCase, wholeWord, wildcard
        /// </summary>
  		private void buttonFindNext_Click(object sender, System.EventArgs eventArgs)
        {
            if(findReplaceSnapIn != null)
            {
                // Searches forward with the current text and options, stores the result in the
                // snap-in's captured field, then records the text in the search history.
                findReplaceSnapIn.captured = findReplaceSnapIn.HandleSearchDown(comboBoxFind.Text,
                    checkBoxWholeWord.Checked, checkBoxMatchCase.Checked, checkBoxWildcard.Checked);
                findReplaceSnapIn.RecordSearchString(comboBoxFind.Text);
            }
        }
        /// <summary>
        /// Disable Replace button
        /// </summary>
        internal void DisableReplaceButton()
        {
            this.buttonReplace.Enabled = false;
        }
        /// <summary>
        /// Enable Replace button
        /// </summary>
        internal void EnableReplaceButton()
        {
            this.buttonReplace.Enabled = true;
        }
        /// <summary>
        /// In find mode this only switches to replace mode. In replace mode it replaces one match
        /// through the snap-in, records the search text, and adds a new replacement text to both
        /// the snap-in list and the top of the combo.
        /// </summary>
        private void buttonReplace_Click(object sender, System.EventArgs eventArgs)
        {
            // according find-replace dlg or find dlg
            if (!this.buttonReplaceAll.Visible) //this is find dlg, replace my dlg
            {
                // ShowReplaceDialog already calls ReplaceButtonState, so the call after it
                // recomputes the same state.
                this.ShowReplaceDialog();
                this.ReplaceButtonState();
                return;
            }
            // Find-Replace dlg
            // repalce
            int count = 0;
            if (findReplaceSnapIn != null)
            {
                findReplaceSnapIn.Replace(comboBoxFind.Text, comboBoxReplace.Text, checkBoxWholeWord.Checked,
                    checkBoxMatchCase.Checked, checkBoxWildcard.Checked, true, out count);
                findReplaceSnapIn.RecordSearchString(comboBoxFind.Text);
                if (!findReplaceSnapIn.replaceTextList.Contains(comboBoxReplace.Text))
                {
                    findReplaceSnapIn.replaceTextList.Add(comboBoxReplace.Text);
                    comboBoxReplace.Items.Insert(0, comboBoxReplace.Text);
                }
            }
        }

        /// <summary>
        /// Replace all = go by isSelected of rows, to the first to the end
        /// </summary>
        private void buttonReplaceAll_Click(object sender, System.EventArgs eventArgs)
        {
            if (findReplaceSnapIn == null)
                return;
            // Use a wait cursor
            Cursor oldCursor = Cursor.Current;
            // The previous cursor is restored in the finally block, even if the replacement
            // throws.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                ITransactionHost th = findReplaceSnapIn.GetTransactionHost();

                if (th != null)
                {
                    int count = 0;
                    using (UtahTransaction transaction = UtahTransaction.CreateTransaction(
                        new MultiLanguageString("ReplaceAll", typeof(FindReplaceSnapIn)), th))
                    {
                        transaction.CommitOnDispose = true;
                        findReplaceSnapIn.StopAutoSort();
                        // The record of object and property names already replaced is emptied
                        // before and after the run, so every Replace All starts with an empty
                        // record.
                        findReplaceSnapIn.objectToPropertyNamesBeenReplaced.Clear();
                        // Remember the SmartString DOM identifiers and property names that have already been replaced during 'Replace All'
                        count = findReplaceSnapIn.ReplaceAll(comboBoxFind.Text, comboBoxReplace.Text,
                            checkBoxWholeWord.Checked, checkBoxMatchCase.Checked, checkBoxWildcard.Checked);
                        UtahTransaction.FinishUtahTransaction(transaction, true);
                        findReplaceSnapIn.RestartAutoSort();
                        findReplaceSnapIn.objectToPropertyNamesBeenReplaced.Clear();
                    }

                    // The replacement count is passed as a format argument to the localized
                    // "replacementMade" text.
                    MultiLanguageString replaceDone = new MultiLanguageString("replacementMade",
                      typeof(StringFindReplace),count.ToString());
                    findReplaceSnapIn.ShowMessage(this.stringReplaceAll, replaceDone.ToString());

                    findReplaceSnapIn.RecordSearchString(comboBoxFind.Text);
                    if (!findReplaceSnapIn.replaceTextList.Contains(comboBoxReplace.Text))
                    {
                        findReplaceSnapIn.replaceTextList.Add(comboBoxReplace.Text);
                        comboBoxReplace.Items.Insert(0, comboBoxReplace.Text);
                    }
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }
        /// <summary>
        /// When to close the dialog, record 3 CheckBoxs' current states, and activate parent
        /// </summary>
        protected void OnClosingDialog(object sender, System.ComponentModel.CancelEventArgs eventArgs)
        {
            findReplaceSnapIn.stringSearchOption.MatchCase = checkBoxMatchCase.Checked;
            findReplaceSnapIn.stringSearchOption.WholeWord = checkBoxWholeWord.Checked;
            findReplaceSnapIn.stringSearchOption.UseWildcard = checkBoxWildcard.Checked;
            Form aForm = GetParentForm() as Form;
            if(aForm != null)
            {
                aForm.Activate();
                aForm.Focus();
            }
         }
        /// <summary>
        /// When activate the dialog, enable/disable buttons and focus comboboxFind
        /// </summary>
 		protected void OnActivateDialog(object sender, System.EventArgs eventArgs)
        {
            ReplaceButtonState();
            this.comboBoxFind.Focus();
         }
        /// <summary>
        /// When load this dialog, init states of checkBoxes, and enable/disable buttons
        /// </summary>
        private void StringFindReplace_Load(object sender, System.EventArgs eventArgs)
        {
            InitCheckBoxEtc();
            findReplaceSnapIn.captured = "";
            findReplaceSnapIn.needResetSearchStartPosition = true;
            this.comboBoxFind.Text = findReplaceSnapIn.stringInCombo;
            ReplaceButtonState();
            this.comboBoxFind.Focus();
         }
        /// <summary>
        /// On search text changed, enable/disable buttons according to text be empty
        /// </summary>
        private void OnComboBoxFindTextChanged(object sender, System.EventArgs eventArgs)
        {
            findReplaceSnapIn.stringInCombo = comboBoxFind.Text;
            if(findReplaceSnapIn.stringInCombo == null)
                findReplaceSnapIn.stringInCombo = "";
            if(findReplaceSnapIn.comboBoxEditItem != null && (string)findReplaceSnapIn.comboBoxEditItem.EditValue != comboBoxFind.Text)
                findReplaceSnapIn.comboBoxEditItem.EditValue = comboBoxFind.Text;
            ReplaceButtonState();
        }

        /// <summary>
        /// Reloads every localized string and reruns the layout from the resources for the new
        /// language, then repaints.
        /// </summary>
        internal void OnCultureChanged(object sender, HmiObjectEventArgs args)
        {
            InitStrings();
            Refresh();
        }
        /// <summary>
        /// F3 or Enter runs Find Next and Escape hides the dialog, from the form or any hooked
        /// control. Both checks are independent, and the event is not marked handled.
        /// </summary>
        private void OnKeyDownEvent(object sender, System.Windows.Forms.KeyEventArgs eventArgs)
        {
            if(eventArgs.KeyCode == Keys.F3 || eventArgs.KeyCode == Keys.Enter)
            {
                buttonFindNext_Click(this, null);
            }
            if(eventArgs.KeyCode == Keys.Escape)
            {
                buttonClose_Click(this, null);
            }
        }
        #region IHmiHelpObjectSupport Members

        /// <summary>
        /// No actual value is supplied for any help key.
        /// </summary>
        string IHmiHelpObjectSupport.GetActualValue(object sender, string key)
        {
            return null;
        }

        /// <summary>
        /// The same key is returned wherever the mouse is.
        /// </summary>
        string IHmiHelpObjectSupport.GetHelpKey(object sender, System.Drawing.Point ptMouse)
        {
			return helpKey;
        }

        /// <summary>
        /// Returns the find-dialog or replace-dialog help text, depending on whether Replace All is
        /// visible.
        /// </summary>
        string IHmiHelpObjectSupport.GetHelpString(object sender, System.Drawing.Point ptMouse)
        {
            string theStr = "";
            if(!this.buttonReplaceAll.Visible)
            {
                theStr = strFindDialog;
            }
            else
            {
                theStr = strReplaceDialog;
            }
			return theStr;
        }

		/// <summary>
		/// Converts a screen point to client coordinates and returns the first visible top-level
		/// control, in Controls order, whose bounds contain it. A point on a check box resolves to
		/// groupBox1, and null is returned when no control matches.
		/// </summary>
		private Control HitTest(Point point)
		{
			Point theActPoint = PointToClient(point);
			
			foreach(Control theControl in this.Controls)
			{
                if(theControl.Bounds.Contains(theActPoint) && theControl.Visible)
                {
                    return theControl;
                }
			}
			return null;
		}

        /// <summary>
        /// Help applies to the whole client area.
        /// </summary>
        public Rectangle GetHelpObjectRectangle(object sender)
        {
            return this.ClientRectangle;
        }

        /// <summary>
        /// Tells the help service that help is looked up by point.
        /// </summary>
        HelpSupportType IHmiHelpObjectSupport.GetSupportType()
        {
            return HelpSupportType.RegisterPoint;
        }

        /// <summary>
        /// No help file is supplied.
        /// </summary>
        string IHmiHelpObjectSupport.HelpFile(object sender)
        {
            return null;
        }

        #endregion
    }
}
