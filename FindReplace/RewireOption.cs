/*
 * A Windows Forms control that collects find text, replace text, a target folder and four option
 * check boxes, and passes them to its owning rewire view when Preview is clicked. Construction
 * runs the designer setup and then reloads each child's text, location and size from resources. It
 * then re-fits widths and vertical positions to the measured text and binds the folder picker to a
 * shared options object whose folder handle the picker edits. The field maxRight, recomputed on
 * every layout pass, is the floor below which the resize handler will not shrink the edit
 * controls. The options area is either collapsed, with only the link label shown, or expanded, and
 * the options getter reads the check boxes only when expanded.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.ControlID;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using Label = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label;
using CheckBox = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox;
using Button = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button;
using LinkLabel = System.Windows.Forms.LinkLabel;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
	/// <summary>
	/// Control holding the find and replace options for rewiring.
	/// </summary>
	public class RewireOption : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl, IHmiHelpObjectSupport
    {
        private Label labelFind;
        private Label labelReplace;
        private Label labelIn;
        private CheckBox checkBoxMatchCase;
        private Button buttonHideOptions;
        private LinkLabel linkLabelOptions;
        private CheckBox checkBoxWholeWord;
        private CheckBox checkBoxKeepChanges;
        private ComboBoxX comboBoxReplace;
        private ComboBoxX comboBoxFind;
        private Button buttonPreview;
        private RewireView rewireView;
        /// <summary>
        /// Right edge of the rightmost child after the last InitStrings. The constructor sizes the
        /// control to it, and OnResize uses it as the minimum right edge for the stretched
        /// controls.
        /// </summary>
        internal int maxRight;
        private CheckBox checkBoxUseWildcard;
        // Private designer

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Set at the end of a disposing Dispose call, so a second call returns early without
        /// repeating the teardown.
        /// </summary>
        private bool isDisposed = false;
        
        // Private objects
        private bool handleResize = true;
        private string strRewireOption = "";
        /// <summary>
        /// One help key, shared by this control and every child registered in
        /// RegisterHelpInterface, and returned for any mouse position.
        /// </summary>
        private string helpKey = "FINDREPLACE_REWIREOPTION";
        
        /// <summary>
        /// Membership record of every find text previewed so far. The combo box items hold the
        /// display order, with the most recent first, while this list only answers whether a text
        /// was seen before.
        /// </summary>
        private ArrayList findTextList = new ArrayList();
        private ArrayList replaceTextList = new ArrayList();
        internal UITypeControlFolderPicker folderPathUITypeControl;

        /// <summary>
        /// Shared options object. The folder picker writes its FolderHandle property and the
        /// CurrentRewireOptions getter copies the check box states into it, so both inputs end up
        /// in one instance.
        /// </summary>
        private RewireOptions currentRewireOptions = new RewireOptions();

        /// <summary>
        /// Initializes the control for the given rewire view.
        /// </summary>
        public RewireOption(RewireView rewireView)
        {
            // Required for Win Form Designer support
            InitializeComponent();

            // Stored before anything reads rewireView.context: the options setup, the help
            // registration and Dispose all reach the context through it.
            this.rewireView = rewireView;
            
            // Init strings
            // Workaround for FxCop rules, is 'catch (Exception)' -> FxCop rule violation
            try
            {
                // If string or layout loading fails, the error is reported and construction
                // continues with the designer layout. An out-of-memory error is the only exception
                // rethrown.
                InitStrings();
            }
            catch (Exception ex)
            {
                if (ex is OutOfMemoryException)
                    throw;
                FindReplaceSnapIn.HandleException(this, ex);
            }

            // One pixel wider than the rightmost child, so the first layout pass includes every
            // control.
            Width = maxRight + 1;

            // Set max length to 256
            comboBoxFind.Properties.MaxLength = FindReplaceSnapIn.MAX_STRING_LENGTH;
            comboBoxFind.Properties.CaseSensitiveSearch = true;
            comboBoxReplace.Properties.MaxLength = FindReplaceSnapIn.MAX_STRING_LENGTH;
            comboBoxReplace.Properties.CaseSensitiveSearch = true;

            // Back-references that let the options object reach this control and the view's
            // context. They must be set before the picker is bound below.
            currentRewireOptions.rewireOption = this;
            currentRewireOptions.context = this.rewireView.context;

            object[] args = new object[] { currentRewireOptions };
            // Binds the picker to the FolderHandle property of the shared options object. The same
            // object is also passed as the only argument, together with the view's context.
            this.folderPathUITypeControl.InitializeHmiData(currentRewireOptions, args,
                "FolderHandle", this.rewireView.context);
            this.folderPathUITypeControl.BorderStyle = BorderStyle.FixedSingle;
            this.folderPathUITypeControl.BorderStyleFlat = BorderStyle.FixedSingle;
            this.folderPathUITypeControl.EditEnabled = true;
            // Shows the bound property's current value in the picker before the control becomes
            // visible.
            this.folderPathUITypeControl.RefreshContent();
            this.folderPathUITypeControl.Enabled = true;

            // The default type is set only when the picker's editor is a UIObjectPickerEditor; any
            // other editor is left as it is.
            UIObjectPickerEditor picker = this.folderPathUITypeControl.TypeEditor as UIObjectPickerEditor;
            if (picker != null)
                picker.DefaultType = Common.Base.TypeResolver.Tag;
            SetupAutoTest();

            // The control starts expanded, so the check boxes and folder picker are visible and
            // CurrentRewireOptions reads them.
            ShowOptions();

            // Done last, once every child exists, because each child in Controls is registered.
            // Dispose undoes this with UnregisterHelp.
            RegisterHelpInterface();
        }

        /// <summary>
        /// Initializes strings related to current culture info.
        /// </summary>
        private void InitStrings()
        {
            // Stops OnResize from stretching controls against a stale maxRight while positions and
            // sizes are being reloaded. It is set back to true once maxRight has been recomputed.
            handleResize = false;
            // Reading Handle creates the window handle if it does not exist yet. The graphics
            // object is needed only to measure text in FitControlsToTexts.
            Graphics graphic = Graphics.FromHwnd(this.Handle);
            // Resets scrolling so the resource locations below land at their designed positions
            // rather than being offset by a scrolled view.
            this.AutoScrollPosition = new Point(0, 0);
            maxRight = 0;

            // Initializes strings with MultiLanguageString and rearrange controls
            strRewireOption = GetMultiLanguageString("rewireOption.ToolTipText");
            
            // For each direct child, looks up "<Name>.Text", "<Name>.Location" and "<Name>.Size"
            // in this type's resources for the current UI culture. A missing entry leaves that
            // property as it was.
            ResourceManager resource = new ResourceManager(typeof(RewireOption));
            foreach (Control control in this.Controls)
            {
                String resString = control.Name + ".Text";
                string stringData = resource.GetString(resString);
                if (stringData != null)
                {
                    control.Text = stringData;
                }
                resString = control.Name + ".Location";
                object data = resource.GetObject(resString);
                if (data != null)
                {
                    control.Location = (Point)data;
                }
                resString = control.Name + ".Size";
                data = resource.GetObject(resString);
                if (data != null)
                {
                    control.Size = (Size)data;
                }
            }
            // Runs after the resource values are applied, because it overwrites widths, Left and
            // Top values with ones derived from the measured localized text.
            FitControlsToTexts(graphic);
            graphic.Dispose();

            // Re-calculate max right position
            maxRight = 0;
            // Recomputed after FitControlsToTexts because the measured widths change right edges.
            // Example: a combo box at Left 80 with Width 200 gives maxRight 280.
            foreach (Control control in this.Controls)
            {
                if (maxRight < control.Right)
                {
                    maxRight = control.Right;
                }
            }
            handleResize = true;
        }

        /// <summary>
        /// Lays out the controls from measured text. The three labels get one shared width, and the
        /// edit controls start 6 pixels to the right of them. Buttons get their text width plus 12
        /// and check boxes their text width plus 18, leaving room for the check glyph. Rows are
        /// stacked downward from the folder picker's Top.
        /// </summary>
        private void FitControlsToTexts( Graphics graphic )
        {
            if (graphic == null)
                return;
            
            // Size Label
            int leftSpace = 6;
            SizeF findLabelSize = graphic.MeasureString(labelFind.Text, labelFind.Font);
            SizeF replaceLabelSize = graphic.MeasureString(labelReplace.Text, labelReplace.Font);
            SizeF inLabelSize = graphic.MeasureString(labelIn.Text, labelIn.Font);
            // Example: label widths of 40.7, 55.2 and 20.1 truncate to 40, 55 and 20, so the
            // shared width is 55 + 1 = 56 and the combo boxes start at labelFind.Left + 56 + 6.
            int maxLabelWidth = Math.Max(Math.Max((Int32)findLabelSize.Width, (Int32)replaceLabelSize.Width),
                (Int32)inLabelSize.Width) + 1;
            labelReplace.Width = labelIn.Width = labelFind.Width = maxLabelWidth;
            // Uses labelFind.Right after the width change above, so all three edit controls line
            // up just past the widest label.
            comboBoxReplace.Left = folderPathUITypeControl.Left = comboBoxFind.Left = labelFind.Right + leftSpace;
            // The measurement variable is reused here. The Preview width is the larger of the Find
            // label text and the Preview text, plus 12: for widths of 40.7 and 48.3 that gives 48
            // + 12 = 60.
            replaceLabelSize = graphic.MeasureString(buttonPreview.Text, buttonPreview.Font);
            int buttonWidth = (int)Math.Max(findLabelSize.Width, replaceLabelSize.Width) + 12;
            buttonPreview.Width = buttonWidth;
            findLabelSize = graphic.MeasureString(linkLabelOptions.Text, linkLabelOptions.Font);
            linkLabelOptions.Width = (Int32)(findLabelSize.Width + 12);
            // Makes the whole localized text clickable, whatever its length in the current
            // language.
            linkLabelOptions.LinkArea = new LinkArea(0, linkLabelOptions.Text.Length);
            replaceLabelSize = graphic.MeasureString(buttonHideOptions.Text, buttonHideOptions.Font);
            buttonHideOptions.Width = (Int32)replaceLabelSize.Width + 12;
            findLabelSize = graphic.MeasureString(checkBoxKeepChanges.Text, checkBoxKeepChanges.Font);
            checkBoxKeepChanges.Width = (Int32)findLabelSize.Width + 18;
            findLabelSize = graphic.MeasureString(checkBoxMatchCase.Text, checkBoxMatchCase.Font);
            checkBoxMatchCase.Width = (Int32)findLabelSize.Width + 18;
            findLabelSize = graphic.MeasureString(checkBoxWholeWord.Text, checkBoxWholeWord.Font);
            checkBoxWholeWord.Width = (Int32)findLabelSize.Width + 18;
            findLabelSize = graphic.MeasureString(checkBoxUseWildcard.Text, checkBoxUseWildcard.Font);
            checkBoxUseWildcard.Width = (Int32)findLabelSize.Width + 18;

            // Example: with the folder picker at Top 60, Preview sits at 92, the link label and
            // hide button at 124, and the four check boxes at 148, 172, 196 and 220.
            buttonPreview.Top = folderPathUITypeControl.Top + 32;
            buttonHideOptions.Top = linkLabelOptions.Top = buttonPreview.Top + 32;
            checkBoxKeepChanges.Top = linkLabelOptions.Top + 24;
            checkBoxMatchCase.Top = checkBoxKeepChanges.Top + 24;
            checkBoxWholeWord.Top = checkBoxMatchCase.Top + 24;
            checkBoxUseWildcard.Top = checkBoxWholeWord.Top + 24;
            buttonHideOptions.Top = linkLabelOptions.Top = buttonPreview.Top + 32;
            buttonHideOptions.Top = linkLabelOptions.Top = buttonPreview.Top + 32;
        }
	    
        /// <summary>
        /// Assigns automated-test identifiers. The plain LinkLabel cannot take them through
        /// SetAutotestId, so its ID is attached to its window handle when the handle is created and
        /// removed when the handle is destroyed.
        /// </summary>
        private void SetupAutoTest()
        {
            linkLabelOptions.HandleCreated += new EventHandler(OnLinklabelOptionsHandleCreated);
            linkLabelOptions.HandleDestroyed += new EventHandler(OnLinklabelOptionsHandleDestroyed);
            SetAutotestId("0721963F-2B44-43c3-96C7-2B622B8038DC");
            SetAutotestInfo("Rewire Option");
            checkBoxKeepChanges.SetAutotestId("2626031E-DDD5-43f6-B1BF-87ED5B0728AF");
            checkBoxKeepChanges.SetAutotestInfo("check box keep changes");
            checkBoxWholeWord.SetAutotestId("20B95507-9D34-41f6-A1DC-0B1FC453655A");
            checkBoxWholeWord.SetAutotestInfo("check box Whole Word");
            checkBoxMatchCase.SetAutotestId("9F5D30A8-2845-408b-B723-76CCC953790D");
            checkBoxMatchCase.SetAutotestInfo("check box Match Case");
            checkBoxUseWildcard.SetAutotestId("FB2C507C-7945-4109-9854-1F211A366D83");
            checkBoxUseWildcard.SetAutotestInfo("check box use wildcard");
            checkBoxUseWildcard.SetAutotestId("A9C0D92D-184A-434f-A6ED-F814AD10A1D0");
            checkBoxUseWildcard.SetAutotestInfo("check box select folder");
            buttonPreview.SetAutotestId("DC8EA75F-84BA-43a9-B9E7-C006C90B8243");
            buttonPreview.SetAutotestInfo("button preview");
            buttonHideOptions.SetAutotestId("F33A07BF-4FCB-421e-AEFD-114D18653629");
            buttonHideOptions.SetAutotestInfo("button hide options");
            folderPathUITypeControl.SetAutotestId("BA2E93FC-A298-41ad-8A11-900DFC256D66");
            folderPathUITypeControl.SetAutotestInfo("Auto test folder picker");
        }

        /// <summary>
        /// Disposing teardown runs in this order: event unsubscription first, then help
        /// unregistration, which still needs rewireView.context, then removal and disposal of the
        /// combo boxes and picker, and finally clearing of the history lists. The base Dispose runs
        /// on every call except a repeat after isDisposed is set.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (isDisposed)
            {
                return;
            }
            if (disposing)
            {
                if (linkLabelOptions != null)
                {
                    // Removing a newly built delegate works because delegates compare equal by
                    // target and method.
                    linkLabelOptions.HandleCreated -= new EventHandler(this.OnLinklabelOptionsHandleCreated);
                    linkLabelOptions.HandleDestroyed -= new EventHandler(this.OnLinklabelOptionsHandleDestroyed);
                }
                if (buttonPreview != null){
                    buttonPreview.Click -= new EventHandler(this.buttonPreview_click);
                }
                if (buttonHideOptions != null){
                    buttonHideOptions.Click -= new EventHandler(this.buttonHideOptions_click);
                }
                if (linkLabelOptions != null){
                    linkLabelOptions.Click -= new EventHandler(this.LinkLabelOptions_Click);
                }

                // unregister help interface
                if (rewireView != null)
                {
                    // Done before rewireView is cleared, since the help service is found through
                    // the view's context.
                    IHmiHelp hmiHelp = rewireView.context.GetService(typeof(IHmiHelp)) as IHmiHelp;
                    if (hmiHelp != null)
                    {
                        hmiHelp.UnregisterHelp(this);
                    }
                    rewireView = null;
                }
                if(comboBoxFind != null) {
		    		// Each control is taken out of this container before it is disposed, and the
		    		// field is nulled so later null checks skip it.
		    		CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxFind);
                    comboBoxFind.Dispose();
                    comboBoxFind = null;
                }
                if(comboBoxReplace != null) {
		    		CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxReplace);
                    comboBoxReplace.Dispose();
                    comboBoxReplace = null;
                }
                if(folderPathUITypeControl != null) {
		    		CrossRefGridView.SafeRemoveControlFromContainer(this, folderPathUITypeControl);
                    folderPathUITypeControl.Dispose();
                    folderPathUITypeControl = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
                
                if (findTextList != null)
                {
                    findTextList.Clear();
                    findTextList = null;
                }
                if (replaceTextList != null)
                {
                    replaceTextList.Clear();
                    replaceTextList = null;
                }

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RewireOption));
            this.labelFind = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            this.labelReplace = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            this.labelIn = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            this.comboBoxFind = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            this.comboBoxReplace = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            this.checkBoxMatchCase = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            this.buttonPreview = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            this.buttonHideOptions = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            this.linkLabelOptions = new System.Windows.Forms.LinkLabel();
            this.checkBoxWholeWord = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            this.checkBoxKeepChanges = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            this.checkBoxUseWildcard = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            this.folderPathUITypeControl = new Siemens.Welrator.Hmi.Utah.FindReplace.UITypeControlFolderPicker();
            this.SuspendLayout();
            // 
            // labelFind
            // 
            this.labelFind.AccessibleDescription = ((string)(resources.GetObject("labelFind.AccessibleDescription")));
            this.labelFind.AccessibleName = ((string)(resources.GetObject("labelFind.AccessibleName")));
            this.labelFind.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFind.Anchor")));
            this.labelFind.AutoScroll = ((bool)(resources.GetObject("labelFind.AutoScroll")));
            this.labelFind.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("labelFind.AutoScrollMargin")));
            this.labelFind.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("labelFind.AutoScrollMinSize")));
            this.labelFind.AutoSize = true;
            this.labelFind.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labelFind.BackgroundImage")));
            this.labelFind.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFind.Dock")));
            this.labelFind.Enabled = ((bool)(resources.GetObject("labelFind.Enabled")));
            this.labelFind.Image = null;
            this.labelFind.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelFind.ImageIndex = 0;
            this.labelFind.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFind.ImeMode")));
            this.labelFind.Location = ((System.Drawing.Point)(resources.GetObject("labelFind.Location")));
            this.labelFind.Name = "labelFind";
            this.labelFind.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFind.RightToLeft")));
            this.labelFind.Size = ((System.Drawing.Size)(resources.GetObject("labelFind.Size")));
            this.labelFind.TabIndex = ((int)(resources.GetObject("labelFind.TabIndex")));
            this.labelFind.Text = resources.GetString("labelFind.Text");
            this.labelFind.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.labelFind.Visible = ((bool)(resources.GetObject("labelFind.Visible")));
            // 
            // comboBoxReplace
            // 
            this.comboBoxReplace.AccessibleDescription = ((string)(resources.GetObject("comboBoxReplace.AccessibleDescription")));
            this.comboBoxReplace.AccessibleName = ((string)(resources.GetObject("comboBoxReplace.AccessibleName")));
            this.comboBoxReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxReplace.Anchor")));
            this.comboBoxReplace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxReplace.BackgroundImage")));
            this.comboBoxReplace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxReplace.Dock")));
            this.comboBoxReplace.Enabled = ((bool)(resources.GetObject("comboBoxReplace.Enabled")));
            this.comboBoxReplace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxReplace.ImeMode")));
            this.comboBoxReplace.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxReplace.Location")));
            this.comboBoxReplace.Name = "comboBoxReplace";
            this.comboBoxReplace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxReplace.RightToLeft")));
            this.comboBoxReplace.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxReplace.Size")));
            this.comboBoxReplace.TabIndex = ((int)(resources.GetObject("comboBoxReplace.TabIndex")));
            this.comboBoxReplace.Text = resources.GetString("comboBoxReplace.Text");
            this.comboBoxReplace.Visible = ((bool)(resources.GetObject("comboBoxReplace.Visible")));
            // 
            // labelReplace
            // 
            this.labelReplace.AccessibleDescription = ((string)(resources.GetObject("labelReplace.AccessibleDescription")));
            this.labelReplace.AccessibleName = ((string)(resources.GetObject("labelReplace.AccessibleName")));
            this.labelReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelReplace.Anchor")));
            this.labelReplace.AutoScroll = ((bool)(resources.GetObject("labelReplace.AutoScroll")));
            this.labelReplace.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("labelReplace.AutoScrollMargin")));
            this.labelReplace.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("labelReplace.AutoScrollMinSize")));
            this.labelReplace.AutoSize = true;
            this.labelReplace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labelReplace.BackgroundImage")));
            this.labelReplace.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelReplace.Dock")));
            this.labelReplace.Enabled = ((bool)(resources.GetObject("labelReplace.Enabled")));
            this.labelReplace.Image = null;
            this.labelReplace.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelReplace.ImageIndex = 0;
            this.labelReplace.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelReplace.ImeMode")));
            this.labelReplace.Location = ((System.Drawing.Point)(resources.GetObject("labelReplace.Location")));
            this.labelReplace.Name = "labelReplace";
            this.labelReplace.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelReplace.RightToLeft")));
            this.labelReplace.Size = ((System.Drawing.Size)(resources.GetObject("labelReplace.Size")));
            this.labelReplace.TabIndex = ((int)(resources.GetObject("labelReplace.TabIndex")));
            this.labelReplace.Text = resources.GetString("labelReplace.Text");
            this.labelReplace.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.labelReplace.Visible = ((bool)(resources.GetObject("labelReplace.Visible")));
            // 
            // comboBoxFind
            // 
            this.comboBoxFind.AccessibleDescription = ((string)(resources.GetObject("comboBoxFind.AccessibleDescription")));
            this.comboBoxFind.AccessibleName = ((string)(resources.GetObject("comboBoxFind.AccessibleName")));
            this.comboBoxFind.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("comboBoxFind.Anchor")));
            this.comboBoxFind.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("comboBoxFind.BackgroundImage")));
            this.comboBoxFind.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("comboBoxFind.Dock")));
            this.comboBoxFind.Enabled = ((bool)(resources.GetObject("comboBoxFind.Enabled")));
            this.comboBoxFind.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("comboBoxFind.ImeMode")));
            this.comboBoxFind.Location = ((System.Drawing.Point)(resources.GetObject("comboBoxFind.Location")));
            this.comboBoxFind.Name = "comboBoxFind";
            this.comboBoxFind.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("comboBoxFind.RightToLeft")));
            this.comboBoxFind.Size = ((System.Drawing.Size)(resources.GetObject("comboBoxFind.Size")));
            this.comboBoxFind.TabIndex = ((int)(resources.GetObject("comboBoxFind.TabIndex")));
            this.comboBoxFind.Text = resources.GetString("comboBoxFind.Text");
            this.comboBoxFind.Visible = ((bool)(resources.GetObject("comboBoxFind.Visible")));
            // 
            // checkBoxMatchCase
            // 
            this.checkBoxMatchCase.AccessibleDescription = ((string)(resources.GetObject("checkBoxMatchCase.AccessibleDescription")));
            this.checkBoxMatchCase.AccessibleName = ((string)(resources.GetObject("checkBoxMatchCase.AccessibleName")));
            this.checkBoxMatchCase.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxMatchCase.Anchor")));
            this.checkBoxMatchCase.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxMatchCase.Appearance")));
            this.checkBoxMatchCase.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxMatchCase.BackgroundImage")));
            this.checkBoxMatchCase.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxMatchCase.CheckAlign")));
            this.checkBoxMatchCase.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxMatchCase.Dock")));
            this.checkBoxMatchCase.Enabled = ((bool)(resources.GetObject("checkBoxMatchCase.Enabled")));
            this.checkBoxMatchCase.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxMatchCase.FlatStyle")));
            this.checkBoxMatchCase.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxMatchCase.Image")));
            this.checkBoxMatchCase.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxMatchCase.ImageAlign")));
            this.checkBoxMatchCase.ImageIndex = ((int)(resources.GetObject("checkBoxMatchCase.ImageIndex")));
            this.checkBoxMatchCase.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxMatchCase.ImeMode")));
            this.checkBoxMatchCase.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxMatchCase.Location")));
            this.checkBoxMatchCase.Name = "checkBoxMatchCase";
            this.checkBoxMatchCase.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxMatchCase.RightToLeft")));
            this.checkBoxMatchCase.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxMatchCase.Size")));
            this.checkBoxMatchCase.TabIndex = ((int)(resources.GetObject("checkBoxMatchCase.TabIndex")));
            this.checkBoxMatchCase.Text = resources.GetString("checkBoxMatchCase.Text");
            this.checkBoxMatchCase.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxMatchCase.TextAlign")));
            this.checkBoxMatchCase.Visible = ((bool)(resources.GetObject("checkBoxMatchCase.Visible")));
            // 
            // buttonPreview
            // 
            this.buttonPreview.AccessibleDescription = ((string)(resources.GetObject("buttonPreview.AccessibleDescription")));
            this.buttonPreview.AccessibleName = ((string)(resources.GetObject("buttonPreview.AccessibleName")));
            this.buttonPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonPreview.Anchor")));
            this.buttonPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPreview.BackgroundImage")));
            this.buttonPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonPreview.Dock")));
            this.buttonPreview.Enabled = ((bool)(resources.GetObject("buttonPreview.Enabled")));
            this.buttonPreview.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonPreview.FlatStyle")));
            this.buttonPreview.Image = ((System.Drawing.Image)(resources.GetObject("buttonPreview.Image")));
            this.buttonPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPreview.ImageAlign")));
            this.buttonPreview.ImageIndex = ((int)(resources.GetObject("buttonPreview.ImageIndex")));
            this.buttonPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonPreview.ImeMode")));
            this.buttonPreview.Location = ((System.Drawing.Point)(resources.GetObject("buttonPreview.Location")));
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonPreview.RightToLeft")));
            this.buttonPreview.Size = ((System.Drawing.Size)(resources.GetObject("buttonPreview.Size")));
            this.buttonPreview.TabIndex = ((int)(resources.GetObject("buttonPreview.TabIndex")));
            this.buttonPreview.Text = resources.GetString("buttonPreview.Text");
            this.buttonPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPreview.TextAlign")));
            this.buttonPreview.Visible = ((bool)(resources.GetObject("buttonPreview.Visible")));
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_click);
            // 
            // buttonHideOptions
            // 
            this.buttonHideOptions.AccessibleDescription = ((string)(resources.GetObject("buttonHideOptions.AccessibleDescription")));
            this.buttonHideOptions.AccessibleName = ((string)(resources.GetObject("buttonHideOptions.AccessibleName")));
            this.buttonHideOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonHideOptions.Anchor")));
            this.buttonHideOptions.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.buttonHideOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonHideOptions.BackgroundImage")));
            this.buttonHideOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonHideOptions.Dock")));
            this.buttonHideOptions.Enabled = ((bool)(resources.GetObject("buttonHideOptions.Enabled")));
            this.buttonHideOptions.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonHideOptions.FlatStyle")));
            this.buttonHideOptions.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.buttonHideOptions.Image = ((System.Drawing.Image)(resources.GetObject("buttonHideOptions.Image")));
            this.buttonHideOptions.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHideOptions.ImageAlign")));
            this.buttonHideOptions.ImageIndex = ((int)(resources.GetObject("buttonHideOptions.ImageIndex")));
            this.buttonHideOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonHideOptions.ImeMode")));
            this.buttonHideOptions.Location = ((System.Drawing.Point)(resources.GetObject("buttonHideOptions.Location")));
            this.buttonHideOptions.Name = "buttonHideOptions";
            this.buttonHideOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonHideOptions.RightToLeft")));
            this.buttonHideOptions.Size = ((System.Drawing.Size)(resources.GetObject("buttonHideOptions.Size")));
            this.buttonHideOptions.TabIndex = ((int)(resources.GetObject("buttonHideOptions.TabIndex")));
            this.buttonHideOptions.Text = resources.GetString("buttonHideOptions.Text");
            this.buttonHideOptions.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonHideOptions.TextAlign")));
            this.buttonHideOptions.Visible = ((bool)(resources.GetObject("buttonHideOptions.Visible")));
            this.buttonHideOptions.Click += new System.EventHandler(this.buttonHideOptions_click);
            // 
            // linkLabelOptions
            // 
            this.linkLabelOptions.AccessibleDescription = ((string)(resources.GetObject("linkLabelOptions.AccessibleDescription")));
            this.linkLabelOptions.AccessibleName = ((string)(resources.GetObject("linkLabelOptions.AccessibleName")));
            this.linkLabelOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("linkLabelOptions.Anchor")));
            this.linkLabelOptions.AutoSize = ((bool)(resources.GetObject("linkLabelOptions.AutoSize")));
            this.linkLabelOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("linkLabelOptions.Dock")));
            this.linkLabelOptions.Enabled = ((bool)(resources.GetObject("linkLabelOptions.Enabled")));
            this.linkLabelOptions.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelOptions.Image")));
            this.linkLabelOptions.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelOptions.ImageAlign")));
            this.linkLabelOptions.ImageIndex = ((int)(resources.GetObject("linkLabelOptions.ImageIndex")));
            this.linkLabelOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("linkLabelOptions.ImeMode")));
            this.linkLabelOptions.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("linkLabelOptions.LinkArea")));
            this.linkLabelOptions.Location = ((System.Drawing.Point)(resources.GetObject("linkLabelOptions.Location")));
            this.linkLabelOptions.Name = "linkLabelOptions";
            this.linkLabelOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("linkLabelOptions.RightToLeft")));
            this.linkLabelOptions.Size = ((System.Drawing.Size)(resources.GetObject("linkLabelOptions.Size")));
            this.linkLabelOptions.TabIndex = ((int)(resources.GetObject("linkLabelOptions.TabIndex")));
            this.linkLabelOptions.TabStop = true;
            this.linkLabelOptions.Text = resources.GetString("linkLabelOptions.Text");
            this.linkLabelOptions.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelOptions.TextAlign")));
            this.linkLabelOptions.Visible = ((bool)(resources.GetObject("linkLabelOptions.Visible")));
            this.linkLabelOptions.Click += new System.EventHandler(this.LinkLabelOptions_Click);
            // 
            // checkBoxWholeWord
            // 
            this.checkBoxWholeWord.AccessibleDescription = ((string)(resources.GetObject("checkBoxWholeWord.AccessibleDescription")));
            this.checkBoxWholeWord.AccessibleName = ((string)(resources.GetObject("checkBoxWholeWord.AccessibleName")));
            this.checkBoxWholeWord.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxWholeWord.Anchor")));
            this.checkBoxWholeWord.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxWholeWord.Appearance")));
            this.checkBoxWholeWord.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxWholeWord.BackgroundImage")));
            this.checkBoxWholeWord.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxWholeWord.CheckAlign")));
            this.checkBoxWholeWord.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxWholeWord.Dock")));
            this.checkBoxWholeWord.Enabled = ((bool)(resources.GetObject("checkBoxWholeWord.Enabled")));
            this.checkBoxWholeWord.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxWholeWord.FlatStyle")));
            this.checkBoxWholeWord.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxWholeWord.Image")));
            this.checkBoxWholeWord.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxWholeWord.ImageAlign")));
            this.checkBoxWholeWord.ImageIndex = ((int)(resources.GetObject("checkBoxWholeWord.ImageIndex")));
            this.checkBoxWholeWord.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxWholeWord.ImeMode")));
            this.checkBoxWholeWord.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxWholeWord.Location")));
            this.checkBoxWholeWord.Name = "checkBoxWholeWord";
            this.checkBoxWholeWord.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxWholeWord.RightToLeft")));
            this.checkBoxWholeWord.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxWholeWord.Size")));
            this.checkBoxWholeWord.TabIndex = ((int)(resources.GetObject("checkBoxWholeWord.TabIndex")));
            this.checkBoxWholeWord.Text = resources.GetString("checkBoxWholeWord.Text");
            this.checkBoxWholeWord.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxWholeWord.TextAlign")));
            this.checkBoxWholeWord.Visible = ((bool)(resources.GetObject("checkBoxWholeWord.Visible")));
            // 
            // checkBoxKeepChanges
            // 
            this.checkBoxKeepChanges.AccessibleDescription = ((string)(resources.GetObject("checkBoxKeepChanges.AccessibleDescription")));
            this.checkBoxKeepChanges.AccessibleName = ((string)(resources.GetObject("checkBoxKeepChanges.AccessibleName")));
            this.checkBoxKeepChanges.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxKeepChanges.Anchor")));
            this.checkBoxKeepChanges.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxKeepChanges.Appearance")));
            this.checkBoxKeepChanges.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxKeepChanges.BackgroundImage")));
            this.checkBoxKeepChanges.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxKeepChanges.CheckAlign")));
            this.checkBoxKeepChanges.Checked = false;
            this.checkBoxKeepChanges.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.checkBoxKeepChanges.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxKeepChanges.Dock")));
            this.checkBoxKeepChanges.Enabled = ((bool)(resources.GetObject("checkBoxKeepChanges.Enabled")));
            this.checkBoxKeepChanges.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxKeepChanges.FlatStyle")));
            this.checkBoxKeepChanges.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxKeepChanges.Image")));
            this.checkBoxKeepChanges.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxKeepChanges.ImageAlign")));
            this.checkBoxKeepChanges.ImageIndex = ((int)(resources.GetObject("checkBoxKeepChanges.ImageIndex")));
            this.checkBoxKeepChanges.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxKeepChanges.ImeMode")));
            this.checkBoxKeepChanges.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxKeepChanges.Location")));
            this.checkBoxKeepChanges.Name = "checkBoxKeepChanges";
            this.checkBoxKeepChanges.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxKeepChanges.RightToLeft")));
            this.checkBoxKeepChanges.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxKeepChanges.Size")));
            this.checkBoxKeepChanges.TabIndex = ((int)(resources.GetObject("checkBoxKeepChanges.TabIndex")));
            this.checkBoxKeepChanges.Text = resources.GetString("checkBoxKeepChanges.Text");
            this.checkBoxKeepChanges.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxKeepChanges.TextAlign")));
            this.checkBoxKeepChanges.Visible = ((bool)(resources.GetObject("checkBoxKeepChanges.Visible")));
            // 
            // checkBoxUseWildcard
            // 
            this.checkBoxUseWildcard.AccessibleDescription = ((string)(resources.GetObject("checkBoxUseWildcard.AccessibleDescription")));
            this.checkBoxUseWildcard.AccessibleName = ((string)(resources.GetObject("checkBoxUseWildcard.AccessibleName")));
            this.checkBoxUseWildcard.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("checkBoxUseWildcard.Anchor")));
            this.checkBoxUseWildcard.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("checkBoxUseWildcard.Appearance")));
            this.checkBoxUseWildcard.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("checkBoxUseWildcard.BackgroundImage")));
            this.checkBoxUseWildcard.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseWildcard.CheckAlign")));
            this.checkBoxUseWildcard.Checked = true;
            this.checkBoxUseWildcard.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseWildcard.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("checkBoxUseWildcard.Dock")));
            this.checkBoxUseWildcard.Enabled = ((bool)(resources.GetObject("checkBoxUseWildcard.Enabled")));
            this.checkBoxUseWildcard.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("checkBoxUseWildcard.FlatStyle")));
            this.checkBoxUseWildcard.Image = ((System.Drawing.Image)(resources.GetObject("checkBoxUseWildcard.Image")));
            this.checkBoxUseWildcard.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseWildcard.ImageAlign")));
            this.checkBoxUseWildcard.ImageIndex = ((int)(resources.GetObject("checkBoxUseWildcard.ImageIndex")));
            this.checkBoxUseWildcard.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("checkBoxUseWildcard.ImeMode")));
            this.checkBoxUseWildcard.Location = ((System.Drawing.Point)(resources.GetObject("checkBoxUseWildcard.Location")));
            this.checkBoxUseWildcard.Name = "checkBoxUseWildcard";
            this.checkBoxUseWildcard.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("checkBoxUseWildcard.RightToLeft")));
            this.checkBoxUseWildcard.Size = ((System.Drawing.Size)(resources.GetObject("checkBoxUseWildcard.Size")));
            this.checkBoxUseWildcard.TabIndex = ((int)(resources.GetObject("checkBoxUseWildcard.TabIndex")));
            this.checkBoxUseWildcard.Text = resources.GetString("checkBoxUseWildcard.Text");
            this.checkBoxUseWildcard.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("checkBoxUseWildcard.TextAlign")));
            this.checkBoxUseWildcard.Visible = ((bool)(resources.GetObject("checkBoxUseWildcard.Visible")));
            // 
            // labelIn
            // 
            this.labelIn.AccessibleDescription = ((string)(resources.GetObject("labelIn.AccessibleDescription")));
            this.labelIn.AccessibleName = ((string)(resources.GetObject("labelIn.AccessibleName")));
            this.labelIn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelIn.Anchor")));
            this.labelIn.AutoScroll = ((bool)(resources.GetObject("labelIn.AutoScroll")));
            this.labelIn.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("labelIn.AutoScrollMargin")));
            this.labelIn.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("labelIn.AutoScrollMinSize")));
            this.labelIn.AutoSize = true;
            this.labelIn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("labelIn.BackgroundImage")));
            this.labelIn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelIn.Dock")));
            this.labelIn.Enabled = ((bool)(resources.GetObject("labelIn.Enabled")));
            this.labelIn.Image = null;
            this.labelIn.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelIn.ImageIndex = 0;
            this.labelIn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelIn.ImeMode")));
            this.labelIn.Location = ((System.Drawing.Point)(resources.GetObject("labelIn.Location")));
            this.labelIn.Name = "labelIn";
            this.labelIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelIn.RightToLeft")));
            this.labelIn.Size = ((System.Drawing.Size)(resources.GetObject("labelIn.Size")));
            this.labelIn.TabIndex = ((int)(resources.GetObject("labelIn.TabIndex")));
            this.labelIn.Text = resources.GetString("labelIn.Text");
            this.labelIn.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.labelIn.Visible = ((bool)(resources.GetObject("labelIn.Visible")));
            // 
            // folderPathUITypeControl
            // 
            this.folderPathUITypeControl.AccessibleDescription = ((string)(resources.GetObject("folderPathUITypeControl.AccessibleDescription")));
            this.folderPathUITypeControl.AccessibleName = ((string)(resources.GetObject("folderPathUITypeControl.AccessibleName")));
            this.folderPathUITypeControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("folderPathUITypeControl.Anchor")));
            this.folderPathUITypeControl.AutoHeight = false;
            this.folderPathUITypeControl.AutoScroll = ((bool)(resources.GetObject("folderPathUITypeControl.AutoScroll")));
            this.folderPathUITypeControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("folderPathUITypeControl.AutoScrollMargin")));
            this.folderPathUITypeControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("folderPathUITypeControl.AutoScrollMinSize")));
            this.folderPathUITypeControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("folderPathUITypeControl.BackgroundImage")));
            this.folderPathUITypeControl.BorderStyleFlat = System.Windows.Forms.BorderStyle.None;
            this.folderPathUITypeControl.CustomUITypeEditor = "";
            this.folderPathUITypeControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("folderPathUITypeControl.Dock")));
            this.folderPathUITypeControl.EditEnabled = true;
            this.folderPathUITypeControl.Enabled = ((bool)(resources.GetObject("folderPathUITypeControl.Enabled")));
            this.folderPathUITypeControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("folderPathUITypeControl.ImeMode")));
            this.folderPathUITypeControl.Location = ((System.Drawing.Point)(resources.GetObject("folderPathUITypeControl.Location")));
            this.folderPathUITypeControl.Name = "folderPathUITypeControl";
            this.folderPathUITypeControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("folderPathUITypeControl.RightToLeft")));
            this.folderPathUITypeControl.ShowValue = true;
            this.folderPathUITypeControl.Size = ((System.Drawing.Size)(resources.GetObject("folderPathUITypeControl.Size")));
            this.folderPathUITypeControl.TabIndex = ((int)(resources.GetObject("folderPathUITypeControl.TabIndex")));
            this.folderPathUITypeControl.Text = resources.GetString("folderPathUITypeControl.Text");
            this.folderPathUITypeControl.Visible = ((bool)(resources.GetObject("folderPathUITypeControl.Visible")));
            // 
            // RewireOption
            // 
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.labelIn);
            this.Controls.Add(this.folderPathUITypeControl);
            this.Controls.Add(this.checkBoxUseWildcard);
            this.Controls.Add(this.checkBoxKeepChanges);
            this.Controls.Add(this.checkBoxWholeWord);
            this.Controls.Add(this.linkLabelOptions);
            this.Controls.Add(this.buttonHideOptions);
            this.Controls.Add(this.buttonPreview);
            this.Controls.Add(this.checkBoxMatchCase);
            this.Controls.Add(this.comboBoxFind);
            this.Controls.Add(this.comboBoxReplace);
            this.Controls.Add(this.labelFind);
            this.Controls.Add(this.labelReplace);
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "RewireOption";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.TabIndex = ((int)(resources.GetObject("$this.TabIndex")));
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Stretches both combo boxes, the Preview button and the folder picker to the client
        /// area's right edge, but never to less than maxRight. Example: with combo Left 62 and
        /// maxRight 300, a client width of 400 gives a width of 338 and a width of 250 gives 238.
        /// While handleResize is false it returns before base.OnResize, so no Resize event is
        /// raised either.
        /// </summary>
        protected override void OnResize(EventArgs eventArgs)
        {
            if (!handleResize)
            {
                return;
            }

            // Set width
            if (ClientSize.Width > maxRight + 1)
            {
                comboBoxFind.Width = ClientSize.Width - comboBoxFind.Left;
                comboBoxReplace.Width = ClientSize.Width - comboBoxReplace.Left;
           
                buttonPreview.Width = ClientSize.Width - buttonPreview.Left;
                folderPathUITypeControl.Width = ClientSize.Width - folderPathUITypeControl.Left;
            } 
            else 
            {
                comboBoxFind.Width = maxRight - comboBoxFind.Left;
                comboBoxReplace.Width = maxRight - comboBoxReplace.Left;
                buttonPreview.Width = maxRight - buttonPreview.Left;
                folderPathUITypeControl.Width = maxRight - folderPathUITypeControl.Left;
            }
            // Resize with parameter
            base.OnResize(eventArgs);
        }

        /// <summary>
        /// Reloads the localized text and layout, then redraws the folder path text in the new
        /// language. An empty folder handle skips the text update and leaves the picker text
        /// unchanged. Exceptions other than out-of-memory are reported with a source tag, not
        /// thrown.
        /// </summary>
        internal void OnCultureChanged(object sender, HmiObjectEventArgs args)
        {
            try
            {
                InitStrings();
                if (currentRewireOptions.folderHandle != HmiObjectHandle.Empty)
                {
                    // The folder-specific converter has a conversion for culture changes that
                    // takes the view's context. Any other converter falls back to the generic
                    // ConvertToString.
                    HmiFolderHandleTypeConverter folderConverter = this.folderPathUITypeControl.UITypeAdapter.TypeConverter as HmiFolderHandleTypeConverter;
                    if (folderConverter != null)
                        folderPathUITypeControl.EditControlString =
                                    folderConverter.ConvertToStringDuringCultureChanged(rewireView.context, currentRewireOptions.folderHandle);
                    else
                        folderPathUITypeControl.EditControlString =
                        this.folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertToString(currentRewireOptions.folderHandle);
                }

                Refresh();
            }
            // Workaround for FxCop rules, is 'catch (Exception)' -> FxCop rule violation
            catch (Exception ex)
            {
                if (ex is OutOfMemoryException)
                    throw;
                FindReplaceSnapIn.HandleException("RewireOption:OnCultureChanged", this, ex);
            }
        }

        /// <summary>
        /// Expands the options. After ShowOptions the link label is hidden, so CurrentRewireOptions
        /// reads the check boxes again.
        /// </summary>
        private void LinkLabelOptions_Click(object sender, System.EventArgs eventArgs)
        {
            ShowOptions();
            Refresh();
        }

        /// <summary>
        /// Keeps each combo box list in most-recently-used order. A new text is recorded and
        /// inserted at the top. A known text is found in the items by exact, case-sensitive
        /// comparison, moved to the top and selected. Empty text is recorded like any other.
        /// </summary>
        private void RecordFindAndReplaceStrings()
        {
            if (findTextList.Contains(comboBoxFind.Text) == false)
            {
                findTextList.Add(comboBoxFind.Text);
                comboBoxFind.Items.Insert(0,comboBoxFind.Text);
            }
            else
            {
                // Example: items ["b", "a"] with Text "a" give index 1. Removing that entry leaves
                // ["b"], and inserting at 0 gives ["a", "b"] with the top item selected.
                int index = 0;
                string tempString = null;
                foreach (string findText in comboBoxFind.Items)
                {
                    if(findText == comboBoxFind.Text)
                    {
                        tempString = findText;
                        break;
                    }
                    index++;
                }

                // If the list knows the text but no item matches, index ends equal to Count and
                // tempString stays null, so the items stay unchanged.
                if(index < comboBoxFind.Items.Count)
                {
                    comboBoxFind.Items.RemoveAt(index);
                }

                if (tempString != null)
                {
                    comboBoxFind.Items.Insert(0, tempString);
                    comboBoxFind.SelectedIndex = 0;
                }
            }

            // Same most-recently-used handling for the replace box, with its own list and items.
            if (replaceTextList.Contains(comboBoxReplace.Text) == false)
            {
                replaceTextList.Add(comboBoxReplace.Text);
                comboBoxReplace.Items.Insert(0,comboBoxReplace.Text);
            }
            else{
                int index = 0;
                string tempString = null;
                foreach (string findText in comboBoxReplace.Items)
                {
                    if(findText == comboBoxReplace.Text)
                    {
                        tempString = findText;
                        break;
                    }
                    index++;
                }

                if(index < comboBoxReplace.Items.Count)
                {
                    comboBoxReplace.Items.RemoveAt(index);
                }

                if (tempString != null)
                {
                    comboBoxReplace.Items.Insert(0, tempString);
                    comboBoxReplace.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// The history is recorded before the preview so the texts used appear at the top of each
        /// list. The options passed are whatever CurrentRewireOptions returns for the current
        /// collapsed or expanded state.
        /// </summary>
        internal void buttonPreview_click(object sender, System.EventArgs eventArgs)
        {
            RecordFindAndReplaceStrings();
            rewireView.PreviewRewireToString(comboBoxFind.Text, comboBoxReplace.Text, CurrentRewireOptions);
        }

        /// <summary>
        /// Collapses the options. While collapsed, CurrentRewireOptions returns a fresh object and
        /// IsAdvancedOptionsUsed returns false.
        /// </summary>
        private void buttonHideOptions_click(object sender, System.EventArgs eventArgs)
        {
            HideOptions();
            Refresh();
        }

        /// <summary>
        /// Attaches the test ID and description to a raw window handle, for controls that are plain
        /// Windows Forms types.
        /// </summary>
        private void SetAutotestID(IntPtr handle, string testID, string testInfo)
        {
            ControlID.SetID(handle, testID);
            ControlID.SetTestInfo(handle, testInfo);
        }

        private void RemoveAutotestID(IntPtr handle)
        {
            ControlID.RemoveID(handle);
            ControlID.RemoveTestInfo(handle);
        }

        /// <summary>
        /// Runs every time the link label's handle is created, so a recreated handle gets its ID
        /// again.
        /// </summary>
        private void OnLinklabelOptionsHandleCreated(object sender, EventArgs eventArgs)
        {
            SetAutotestID(linkLabelOptions.Handle, "11D5B749-3B4B-42c2-9EC9-5489E70A8165", "Linklabel option on rewire Option control");
        }

        private void OnLinklabelOptionsHandleDestroyed(object sender, EventArgs eventArgs)
        {
            RemoveAutotestID(linkLabelOptions.Handle);
        }

        /// <summary>
        /// Expanded state: the link label is hidden and every option control is shown.
        /// CurrentRewireOptions and IsAdvancedOptionsUsed both depend on these visibilities
        /// changing together.
        /// </summary>
        private void ShowOptions()
        {
            linkLabelOptions.Hide();
            buttonHideOptions.Show();
            checkBoxKeepChanges.Show();
            checkBoxMatchCase.Show();
            checkBoxWholeWord.Show();
            checkBoxUseWildcard.Show();
            folderPathUITypeControl.Show();
        }

        /// <summary>
        /// Collapsed state, the exact inverse of ShowOptions.
        /// </summary>
        private void HideOptions()
        {
            linkLabelOptions.Show();
            buttonHideOptions.Hide();
            checkBoxKeepChanges.Hide();
            checkBoxMatchCase.Hide();
            checkBoxWholeWord.Hide();
            checkBoxUseWildcard.Hide();

            folderPathUITypeControl.Hide();
        }

        /// <summary>
        /// Builds a MultiLanguageString for resID against this type's resources and returns its
        /// string form. GetHelpString calls it on each request, so the text is fetched again every
        /// time.
        /// </summary>
        private string GetMultiLanguageString(string resID)
        {
            MultiLanguageString strTmp = new MultiLanguageString(resID, typeof(RewireOption));
            return strTmp.ToString();
        }

        /// <summary>
        /// Exposes an interface that controls help through F1/mouse hover actions, by calling the registration
        /// functions with the parameters.
        /// </summary>
        private void RegisterHelpInterface()
        {
            // Obtains an IHmiHelp interface.
            IHmiHelp hmiHelp = rewireView.context.GetService(typeof(IHmiHelp)) as IHmiHelp;
            // Without a help service nothing is registered, and the unregistration in Dispose
            // finds nothing to undo.
            if (hmiHelp != null)
            {
                // Registers the control.
                hmiHelp.RegisterHelpInterface(this);

                // Instantiates a MultiLanguageString object using the resource ID.
                MultiLanguageString mlStr = new MultiLanguageString("rewireOption.ToolTipText", typeof(RewireOption));
                // Registers each control.
                foreach (Control control in this.Controls)
                {
                    // The test is against the aliased common-controls Label type, not the Windows
                    // Forms Label. Matching labels share the control's own tooltip text, and every
                    // other child uses "<Name>.ToolTipText".
                    if (control is Label)
                    {
                        hmiHelp.RegisterHelp(control, helpKey, mlStr);
                    }
                    else
                    {
                        MultiLanguageString mlChildStr = new MultiLanguageString(control.Name + ".ToolTipText",
                            typeof(RewireOption));
                        hmiHelp.RegisterHelp(control, helpKey, mlChildStr);
                    }
                }
            }
        }

        /// <summary>
        /// While collapsed, returns a fresh RewireOptions, so neither the check box states nor the
        /// picked folder handle are passed on. While expanded, copies the four check boxes into the
        /// shared instance, which also holds the folder handle, and returns that same instance each
        /// time.
        /// </summary>
        internal RewireOptions CurrentRewireOptions
        {
            get
            {
                if(linkLabelOptions.Visible == true)
                {
                    return new RewireOptions();
                }
                else
                {
                    currentRewireOptions.keepChanges = checkBoxKeepChanges.Checked;
                    currentRewireOptions.useWildcard = checkBoxUseWildcard.Checked;
                    currentRewireOptions.matchCase = checkBoxMatchCase.Checked;
                    currentRewireOptions.wholeWordOnly = checkBoxWholeWord.Checked;

                    return currentRewireOptions;
                }
            }
        }

        #region IHmiHelpObjectSupport Members

        /// <summary>
        /// Returns no actual value for any sender or key.
        /// </summary>
        string IHmiHelpObjectSupport.GetActualValue(object sender, string key)
        {
            return null;
        }

        /// <summary>
        /// Returns the same key wherever the mouse is.
        /// </summary>
        string IHmiHelpObjectSupport.GetHelpKey(object sender, Point ptMouse)
        {
            return helpKey;
        }

        string IHmiHelpObjectSupport.GetHelpString(object sender, Point ptMouse)
        {
            return GetMultiLanguageString("rewireOption.ToolTipText");
        }

        /// <summary>
        /// Returns the display rectangle for help windows.
        /// </summary>
        /// <param name="sender">An object of which the help object is requested.</param>
        public Rectangle GetHelpObjectRectangle(object sender)
        {
            // A fixed 100 by 20 rectangle at the origin, whatever the sender.
            return new Rectangle(0, 0, 100, 20);
        }

        HelpSupportType IHmiHelpObjectSupport.GetSupportType()
        {
            return HelpSupportType.Dynamic;
        }

        string IHmiHelpObjectSupport.HelpFile(object sender)
        {
            return null;
        }

        /// <summary>
        /// True only while the options are expanded, the same condition under which
        /// CurrentRewireOptions reads the check boxes.
        /// </summary>
        internal bool IsAdvancedOptionsUsed
        {
            get
            {
                // The checkBoxKeepChanges is shown together with the advanced options.
                return checkBoxKeepChanges.Visible;
            }
        }

        #endregion
    }
}
