/*
 * Collects find criteria from its child controls, runs the search on a Task, and pages the found
 * objects into the owning view's grid. The criteria are a name pattern plus, in advanced mode,
 * string matching, a type and folder restriction, a date range and reference usage. Find Now calls
 * DoDelayInit, which fills the type-name map and binds the folder picker, then starts a Task. That
 * Task runs StartWorkTask and then PerformSearch, which calls the view's SimpleSearch or
 * AdvancedSearch; the advanced path reads CurrentSearchOptions. While the Task runs, a 400 ms
 * timer redraws partial results and, once the Task is no longer running, shows the final list and
 * sets up paging. All of this shares one SearchingOptions instance, the display-name to type-name
 * map and the page counters; the layout helpers cascade from the restriction group down to the
 * reference group.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.Common.UI.ControlID;
using Siemens.Welrator.Hmi.Utah.Common.UI.Theme;
using Siemens.Welrator.Hmi.Utah.CrossReference;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
	/// <summary>
	/// This class provides the option setting for find
	/// </summary>
	public class ObjectFindOption : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl, IHmiHelpObjectSupport
	{
		#region Members

		/// <summary>
		/// The one options object shared by the whole control: CurrentSearchOptions rewrites its
		/// fields on every read, and DoDelayInit binds the folder picker to it, so it is updated in
		/// place and never replaced.
		/// </summary>
		SearchingOptions currentSearchOption = new SearchingOptions();

		/// <summary>
		/// History of name patterns searched so far; RecordNamePatternString uses it to choose
		/// between inserting a pattern into the combo box and moving an existing entry to the top.
		/// </summary>
		ArrayList findTextList = new ArrayList();
		/// <summary>
		/// Maps each display name in the three type combo boxes to the full type name the search
		/// uses; duplicate display names are made unique with a "(n)" suffix in FillNameToTypeHash.
		/// </summary>
		Hashtable nameToTypeNameHash = new Hashtable();

		/// <summary>
		/// Controls that DisableAllOptions switched off; EnableAllOptions turns back on exactly
		/// these, so a control that was already disabled before a search stays disabled afterwards.
		/// </summary>
		private ArrayList enabledControls = new ArrayList();
		/// <summary>
		/// Controls hidden by HideAllOptions when the panel collapses; ShowAllOptions shows this
		/// same set again.
		/// </summary>
		private ArrayList visibleControls = new ArrayList();

		/// <summary>
		/// While false, OnResize returns at once. InitStrings, buttonOpenClose_Click and Dispose
		/// clear it around work that changes sizes, so no intermediate layout pass runs.
		/// </summary>
		bool handleResize = true;
		/// <summary>
		/// Tells buttonOpenClose_Click whether the next click collapses or expands the panel.
		/// </summary>
		bool optionsVisible = true;
		/// <summary>
		/// Cleared when Find Now starts a search; set by Stop and by Dispose.
		/// </summary>
		internal bool stopSearchFlag = false;

		internal ObjectFindView objectFindView;
		/// <summary>
		/// Size of the expanded panel, saved by HideAllOptions and restored by ShowAllOptions.
		/// </summary>
		internal Size sizeBeforeHideOptions;
		/// <summary>
		/// A value of 1 means "not yet computed"; the NumberOfVisibleRows getter fills it in lazily
		/// and OnResize recomputes it.
		/// </summary>
		int numberOfVisibleRows = 1;
		DateTime dateFrom = DateTime.Today;
		DateTime dateTo = DateTime.Today;

		bool duringCultureChanged = false;
		bool Inited = false;
		bool helpRegistered = false;

		/// <summary>
		/// Vertical step in pixels between option rows, used by the three Adjust*Positions methods
		/// to stack groups.
		/// </summary>
		int YDistanceBetweenControls = 24;

		//show one page only
		bool onePageShown = false;

		//maximum right position of all controls
		int maxRight = 0;

		/// <summary>
		/// One help key for the control and all its children, used when registering help and
		/// returned by GetHelpKey.
		/// </summary>
		const string HELP_KEY = "FINDREPLACE_OBJECTFINDOPTION";

		/// <summary>
		/// cancellation token to cancel the search thread
		/// </summary>
		internal CancellationTokenSource searchThreadCancellationTokenSource;

		/// <summary>
		/// search thread
		/// </summary>
		internal Task searchTask;

		/// <summary>
		/// timer to read search result when the searching is in progress
		/// </summary>
		private UtahTimer timerToDisplayResult;

		private System.ComponentModel.Container components;

		/// <summary>
		/// Makes Dispose do its cleanup once and makes OnResize ignore calls that arrive after
		/// disposal.
		/// </summary>
		private bool isDisposed;

		#endregion Members

		#region Properties

		/// <summary>
		/// Get number of visible rows. This can be reduced based on available height.
		/// </summary>
		internal int NumberOfVisibleRows
		{
			// Divides the client height by the grid row height and adds one, so a partly shown
			// last row is counted. Example: height 200 and row height 18 give 200 / 18 + 1 = 12.
			// If the result is 1, it is computed again on the next read.
			get
			{
				if (numberOfVisibleRows == 1)
				{
					int rowHeight = ((IGridLayout)objectFindView.crossRefGridView.CrossRefGrid).RowHeight;
					numberOfVisibleRows = this.ClientSize.Height / rowHeight + 1;
				}
				return numberOfVisibleRows;
			}
		}

		/// <summary>
		/// Property NameToTypeNameHash
		/// </summary>
		internal Hashtable NameToTypeNameHash
		{
			get
			{
				return nameToTypeNameHash;
			}
		}

		/// <summary>
		/// CurrentSearchOption: search option is used for  setting search, simple search or addvanced search
		/// </summary>
		public SearchOption CurrentSearchOption
		{
			get
			{
				return currentSearchOption.searchOption;
			}
		}

		/// <summary>
		/// CurrentSearchOptions: search option is used for setting string filtering, restriction, modified ...
		/// </summary>
		public SearchingOptions CurrentSearchOptions
		{
            // Copies the current control state into the shared options object and returns that
            // same object, so it must be read on the UI thread. Only string filtering falls back
            // to defaults when its box is off. The restriction, date and reference fields keep
            // their earlier values, and the matching *Checked flag is what marks them as in force.
            get
			{
				currentSearchOption.namePattern = comboBoxFindObjectNamePattern.Text;

				currentSearchOption.StringFilteringChecked = checkBoxStringFiltering.Checked;
				if (checkBoxStringFiltering.Checked)
				{
					currentSearchOption.MatchCaseChecked = checkBoxMatchCase.Checked;
					currentSearchOption.UseWildcardOptionChecked = !checkBoxUseWildcard.Checked;
					currentSearchOption.WholeWordOnly = checkBoxWholeWordOnly.Checked;
				}
				else
				{
					//default value use wildcards and case insensitive
					currentSearchOption.MatchCaseChecked = false;
					currentSearchOption.UseWildcardOptionChecked = true;
					currentSearchOption.WholeWordOnly = false;
				}

				currentSearchOption.RestrictionOptionChecked = checkBoxRestriction.Checked;
				if (checkBoxRestriction.Checked)
				{
                    // Index 0 is the "any type" entry that InitStrings inserts first; it becomes
                    // an empty type name. Any other item is a key of nameToTypeNameHash.
                    if (comboBoxHmiType.SelectedIndex == 0)
                        currentSearchOption.hmiTypeName = "";
                    else
                        currentSearchOption.hmiTypeName = (string)(nameToTypeNameHash[comboBoxHmiType.SelectedItem]);
				}

				currentSearchOption.DateOptionChecked = checkBoxByDate.Checked;
				if (checkBoxByDate.Checked)
				{
                    // comboBoxDate gets "created" as item 0 and "modified" as item 1 in
                    // InitStrings, so the index picks which timestamp the search compares.
                    if (comboBoxDate.SelectedIndex == 0)
                        currentSearchOption.objectCreatedModified = ObjectCreateModifiedDate.ObjectCreated;
                    else
                        currentSearchOption.objectCreatedModified = ObjectCreateModifiedDate.ObjectModified;

					//Date Picker Control return local time.
					if(radioButtonBetweenDates.Checked)
					{
						// Makes the end of the range inclusive by moving it to the last second of
						// the chosen day: a To value of day D at 00:00 plus one day minus one
						// second gives D 23:59:59. Both bounds are then converted from local time
						// to UTC.
						currentSearchOption.dateFrom = this.dateTimePickerFromDate.DateTime;
						currentSearchOption.dateTo = this.dateTimePickerToDate.DateTime;
						currentSearchOption.dateTo = currentSearchOption.dateTo.AddDays(1);
						currentSearchOption.dateTo = currentSearchOption.dateTo.AddSeconds(-1); //the last second of the day
						currentSearchOption.dateFrom = currentSearchOption.dateFrom.ToUniversalTime();
						currentSearchOption.dateTo = currentSearchOption.dateTo.ToUniversalTime();
						currentSearchOption.IgnoreDateTo = false;
					}
					else
					{
						// For a relative range, the upper bound is the current UTC time and
						// IgnoreDateTo tells the search to check only the lower bound. Example:
						// Month selected with value 3 gives dateFrom = now.AddMonths(-3). Both
						// spinners have a minimum of 1.
						currentSearchOption.dateTo = DateTime.UtcNow;
						if(radioButtonMonth.Checked)
						{
							int numberOfMonth = (int)this.numericUpDownMonth.Value * -1;
							currentSearchOption.dateFrom = currentSearchOption.dateTo.AddMonths(numberOfMonth);
						}
						else
						{
							int numberOfDays = (int)this.numericUpDownDay.Value * -1;
							currentSearchOption.dateFrom = currentSearchOption.dateTo.AddDays(numberOfDays);
						}
						currentSearchOption.IgnoreDateTo = true;
					}
				}

				currentSearchOption.ByRefOptionChecked = checkBoxByRef.Checked;
				if (checkBoxByRef.Checked)
				{
					//not used not exist conflicts with other options
					if (checkBoxUsedNotExist.Checked)
					{
						currentSearchOption.usedExist = false;
						currentSearchOption.notUsedExist = false;
						currentSearchOption.usedNotExist = true;
					}
					else
					{
						currentSearchOption.usedExist = checkBoxUsedExist.Checked;
						currentSearchOption.notUsedExist = checkBoxNotUsedExist.Checked;
						currentSearchOption.usedNotExist = false;
					}

                    // The type filter for "used by" stays empty when "any type" is selected, when
                    // nothing is selected, or when the used mode is off; the next block treats
                    // "not used by" the same way.
                    if (comboBoxUsedBy.SelectedIndex == 0 || comboBoxUsedBy.SelectedItem == null || !currentSearchOption.usedExist)
						currentSearchOption.usedFindInTypeName = "";
					else
					{
						currentSearchOption.usedFindInTypeName = (string)(nameToTypeNameHash[comboBoxUsedBy.SelectedItem]);
					}

                    if (comboBoxNotUsedBy.SelectedIndex == 0 || comboBoxNotUsedBy.SelectedItem == null || !currentSearchOption.notUsedExist)
						currentSearchOption.notUsedFindInTypeName = "";
					else
					{
						currentSearchOption.notUsedFindInTypeName = (string)(nameToTypeNameHash[comboBoxNotUsedBy.SelectedItem]);
					}
				}
				// The cast relies on InitComboBoxRecordsPerPage having bound the combo box to
				// RecordsPerPageItem entries, which Init does.
				currentSearchOption.NumberOfVisibleRowsPerPage = ((RecordsPerPageItem)recordsPerPage.SelectedItem).Value;
				return currentSearchOption;
			}
		}

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Initializes the objectFindOption class
		/// </summary>
		public ObjectFindOption(ObjectFindView objectFindView, SearchOption searchOption)
		{
			// Assigned before anything else, because Init and its help registration read
			// objectFindView.context, and OnResize reads the view's grid when layout changes raise
			// it.
			this.objectFindView = objectFindView;

			this.InitializeComponent();

			this.currentSearchOption.context = this.objectFindView.context;

			// Failures in Init are reported through FindReplaceSnapIn.HandleException and
			// construction goes on. Out-of-memory and stack-overflow exceptions are rethrown, and
			// the same pattern is used throughout this class.
			try
			{
				this.Init(searchOption);
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception e)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:ObjectFindOption", this, e);
			}
            // These two handlers are attached after Init, so the SelectedIndex assignments made
            // during Init do not run them.
            this.comboBoxFindObjectNamePattern.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnComboBoxFindObjectNamePatternKeyUp);
			this.comboBoxHmiType.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxHmiTypeSelectedIndexChanged);
			this.SetupAutoTest();
		}

		private void Init()
		{
			this.Init(SearchOption.Simple);
		}

		/// <summary>
		/// Makes both date pickers display, edit and mask dates with the current UI culture's short
		/// date pattern, with time editing off. It runs again from InitStrings, so a culture change
		/// reformats them.
		/// </summary>
		private void InitDateTimePickerFormatInfo()
		{
			//format display for DateTimePicker, it only takes care of date
			string formatDate = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.ShortDatePattern;
			//format DateTimePickerFromDate
			this.dateTimePickerFromDate.DisplayFormatType = DateTimeFormatType.Custom;
			this.dateTimePickerFromDate.DisplayFormatString = formatDate;
			this.dateTimePickerFromDate.EditFormatType = DateTimeFormatType.Custom;
			this.dateTimePickerFromDate.EditFormatString = formatDate;
			this.dateTimePickerFromDate.MaskCulture =Thread.CurrentThread.CurrentUICulture;
			this.dateTimePickerFromDate.EditMask = formatDate;
			this.dateTimePickerFromDate.UseMaskAsDisplayFormat = true;
			this.dateTimePickerFromDate.CalendarTimeEditing = false;

			//format DateTimePickerToDate
			this.dateTimePickerToDate.DisplayFormatType = DateTimeFormatType.Custom;
			this.dateTimePickerToDate.DisplayFormatString = formatDate;
			this.dateTimePickerToDate.EditFormatType = DateTimeFormatType.Custom;
			this.dateTimePickerToDate.EditFormatString = formatDate;
			this.dateTimePickerToDate.MaskCulture =Thread.CurrentThread.CurrentUICulture;
			this.dateTimePickerToDate.EditMask = formatDate;
			this.dateTimePickerToDate.UseMaskAsDisplayFormat = true;
			this.dateTimePickerToDate.CalendarTimeEditing = false;
		}

		/// <summary>
		/// Puts the control in its starting state in this order: search mode, date pickers, page
		/// sizes, texts and layout, then every option group unchecked and hidden, then simple or
		/// advanced visibility, row positions, overall size and help registration.
		/// </summary>
		private void Init(SearchOption searchOption)
		{
			this.currentSearchOption.searchOption = searchOption;

			//date options
			this.dateTimePickerFromDate.DateTime = DateTime.Today;
			this.dateTimePickerToDate.DateTime = DateTime.Today;
			// Setting the maximum to today keeps users from choosing a future date in either
			// picker.
			this.dateTimePickerFromDate.MaxValue = this.dateTimePickerToDate.MaxValue = DateTime.Today;

			InitDateTimePickerFormatInfo();

			//records per page options
			InitComboBoxRecordsPerPage();

			InitStrings();

			// set default background color for option pane
			BackColor = Color.FromKnownColor(KnownColor.Window);
			// These group checkboxes are set to unchecked here, which overrides the designer's
			// default of checked for the wildcard box.
			this.checkBoxStringFiltering.Checked = false;
			this.checkBoxUseWildcard.Checked = false;
			this.HideStringFilteringOptions();

			this.checkBoxRestriction.Checked = false;
			this.HideRestrictionOptions();

			this.checkBoxByDate.Checked = false;
			this.HideDateOptions();

			this.checkBoxByRef.Checked = false;
			this.HideReferenceOptions();

			//simulate the search options is Advanced or SearchOption
			if (searchOption == SearchOption.Simple)
			{
				HideAdvancedOptions();
			}
			else
			{
				this.ShowAdvancedOptions();
			}

			// Starts the row cascade: restriction rows, then the date rows, then the reference
			// rows are placed under whatever is currently expanded.
			AdjustByRestrictionPositions();

			// Without a text editor these combo boxes accept only list picks, so SelectedItem
			// stays one of the entries this class added.
			comboBoxDate.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			comboBoxHmiType.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			comboBoxNotUsedBy.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			comboBoxUsedBy.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
			comboBoxFindObjectNamePattern.Properties.CaseSensitiveSearch = true;
			comboBoxFindObjectNamePattern.Properties.MaxLength = FindReplaceSnapIn.MAX_STRING_LENGTH;

			// If the control is too short to show the last reference checkbox, it grows to fit.
			// The width then adds the non-client part, found as Width minus ClientSize.Width, on
			// top of the rightmost child edge.
			if ((Height ) < this.checkBoxUsedNotExist.Bottom + 1)
			{
				Height = this.checkBoxUsedNotExist.Bottom + 1;
				Width = maxRight + 1 + this.Width - this.ClientSize.Width;
			}
			else
				Width = maxRight + 1;

			RegisterHelpInterface();
		}

		/// <summary>
		/// Runs only once per instance, on the first Find Now or the first opening of advanced
		/// options. It fills the type-name map from the project info pool and binds the folder
		/// picker. Inited is set even if filling the map threw, so the work is not retried.
		/// </summary>
		private void DoDelayInit()
		{
			if (Inited)
				return;

			try
			{
				this.FillNameToTypeHash(true);
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception e)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:DoDelayInit", this, e);
			}

			currentSearchOption.objectFindOption = this;
			// Binds the folder picker by property name to the FolderHandle of the shared options
			// object, with the options object also passed as its parameter.
			object[] parameters = new object[]{currentSearchOption};
			this.folderPathUITypeControl.InitializeHmiData(
				currentSearchOption, parameters, "FolderHandle", this.objectFindView.context);
			folderPathUITypeControl.BorderStyle = BorderStyle.FixedSingle;
            folderPathUITypeControl.BorderStyleFlat = BorderStyle.FixedSingle;
            folderPathUITypeControl.EditEnabled = true;
			Inited = true;
		}

		/// <summary>
		/// Reloads each child's Text, Location and Size from this class's resources, keyed as
		/// "&lt;Name&gt;.Text" and so on, and applies the default font. It then fits widths to the
		/// measured texts, recomputes maxRight, repositions the rows and refills the type and date
		/// combo boxes. InitStrings runs at startup and after a culture change.
		/// </summary>
		private void InitStrings()
		{
			this.handleResize = false;

			BackColor = Color.FromKnownColor(KnownColor.Window);
			// Reading Handle here creates the window handle if it does not exist yet; the Graphics
			// object is needed only for measuring text and is disposed after FitControlsToTexts.
			Graphics g = Graphics.FromHwnd(this.Handle);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			// Scrolling is reset first because child locations are relative to the scrolled
			// origin, and resource locations must be applied at the unscrolled origin.
			this.AutoScrollPosition = new Point(0, 0);
			this.maxRight = 0;
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Siemens.Welrator.Hmi.Utah.FindReplace.ObjectFindOption));

			foreach (Control item in this.Controls)
			{
				string name = item.Name + ".Text";
				string resourceText = resources.GetString(name);
				if (resourceText != null)
				{
					item.Text = resourceText;
				}
				name = item.Name + ".Location";
				object resourceValue = resources.GetObject(name);
				if (resourceValue != null)
				{
					item.Location = (Point)resourceValue;
				}

				name = item.Name + ".Size";
				resourceValue = resources.GetObject(name);
				if (resourceValue != null)
				{
					item.Size = (Size)resourceValue;
				}
                item.Font = FontMetrics.DefaultFont;
            }

			// Widths are fitted before maxRight is computed, so maxRight reflects the final
			// measured sizes.
			FitControlsToTexts(g);
			g.Dispose();

            foreach (Control control in this.Controls)
			{
				if (this.maxRight < control.Right)
					this.maxRight = control.Right;
			}

			AdjustByRestrictionPositions();

            // The localized "any type" text becomes entry 0 of all three type combo boxes, with
            // "All Types" used when no resource string is found.
            string anyTypeText = GetMultiLanguageString("comboBoxUsedBy.Text");
			if (anyTypeText != null)
			{
                comboBoxUsedBy.Text = anyTypeText;
				comboBoxNotUsedBy.Text = anyTypeText;
				comboBoxHmiType.Text = anyTypeText;
			}
			else
			{
                anyTypeText = "All Types";
			}
            // The three type combo boxes are filled together, so checking one of them is enough to
            // decide whether all three need clearing.
            if (comboBoxUsedBy.Items.Count > 0)
			{
				comboBoxUsedBy.Items.Clear();
				comboBoxNotUsedBy.Items.Clear();
				comboBoxHmiType.Items.Clear();
			}
			comboBoxUsedBy.Items.Insert(0, anyTypeText);
			comboBoxNotUsedBy.Items.Insert(0, anyTypeText);
			comboBoxHmiType.Items.Insert(0, anyTypeText);
			comboBoxUsedBy.SelectedIndex = 0;
			comboBoxNotUsedBy.SelectedIndex = 0;
			comboBoxHmiType.SelectedIndex = 0;
			if (comboBoxDate.Items.Count > 0)
			{
				comboBoxDate.Items.Clear();
			}
			// When nothing is selected, the index is -1 and falls back to the first entry.
			int currentSelect = comboBoxDate.SelectedIndex;
			if (currentSelect < 0)
				currentSelect = 0;

			anyTypeText = GetMultiLanguageString("ObjectCreated");
			if (anyTypeText == null)
			{
				anyTypeText = "Object created";
			}
			comboBoxDate.Items.Add(anyTypeText);

			anyTypeText = GetMultiLanguageString("ObjectModified");
			if (anyTypeText == null)
			{
				anyTypeText = "Object last modified";
			}
			comboBoxDate.Items.Add(anyTypeText);

			comboBoxDate.SelectedIndex = currentSelect;

			// After DoDelayInit has run, the type names are rebuilt with localized names rather
			// than info-pool defaults, appended after the new "any type" entry.
			if (this.Inited)
				this.FillNameToTypeHash(false);

			try
			{
				InitDateTimePickerFormatInfo();
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception e)
			{
				FindReplaceSnapIn.HandleException("InitStrings", this, e);
			}

			this.handleResize = true;
		}

		/// <summary>
		/// Sizes controls to their measured text plus fixed padding: 1 px for labels, 17 px for
		/// checkbox and radio glyphs, 12 px for buttons. Controls to the right follow their label
		/// with 6 px spacing. Example: a label measuring 80.4 px gets width 81, and the combo box
		/// starts at label.Right + 6.
		/// </summary>
		private void FitControlsToTexts(Graphics graphic)
		{
			if (graphic == null)
				return;

            int space = 6;

			//LableFindObjectNamePattern will overlap with textbox if the label is longer than the text box
			//Calculate the width of the label and move the textbox right if so
			SizeF textSize = graphic.MeasureString(labelFindObjectNamePattern.Text, labelFindObjectNamePattern.Font);
            labelFindObjectNamePattern.Width = (int)textSize.Width + 1;
			comboBoxFindObjectNamePattern.Left = labelFindObjectNamePattern.Right + space;

			textSize = graphic.MeasureString(buttonFindNow.Text, buttonFindNow.Font);
			SizeF textSize1 = graphic.MeasureString(buttonStopSearch.Text, buttonStopSearch.Font);

			// Find Now and Stop share the wider of the two text widths plus 12 px, so the buttons
			// do not change size when their texts differ; Stop sits 20 px to the right.
			int maxWidth = (int)Math.Max(textSize.Width, textSize1.Width);
            buttonFindNow.Width = buttonStopSearch.Width = maxWidth + 12;
            buttonStopSearch.Left = buttonFindNow.Right + 20;

			//calculate the width of the label and move others right if so
			this.recordsPerPage.Width = maxWidth * 2 + 12; ;
            this.recordsPerPage.Left = this.buttonFindNow.Left;
            this.linkLabelFirstPage.Left = this.recordsPerPage.Right + 15;
			this.linkLabelPreviousPage.Left = this.linkLabelFirstPage.Right;
			this.pageNumber.Left = this.linkLabelPreviousPage.Right;
			this.linkLabelNextPage.Left = this.pageNumber.Right;
			this.linkLabelLastPage.Left = this.linkLabelNextPage.Right;
			textSize = graphic.MeasureString(buttonHideOptions.Text, buttonHideOptions.Font);
            this.buttonHideOptions.Width = (int)textSize.Width + 12;
			textSize = graphic.MeasureString(this.linkLabelOpenAdvancedOptions.Text, this.linkLabelOpenAdvancedOptions.Font);
			this.linkLabelOpenAdvancedOptions.Width = (int)textSize.Width + 1;
			// The link area is reset to cover the whole text, since the text may have changed
			// length on reload.
			linkLabelOpenAdvancedOptions.LinkArea = new LinkArea(0, linkLabelOpenAdvancedOptions.Text.Length);
			textSize = graphic.MeasureString(checkBoxStringFiltering.Text, checkBoxStringFiltering.Font);
			checkBoxStringFiltering.Width = (int)textSize.Width + 17;
			textSize = graphic.MeasureString(this.checkBoxMatchCase.Text, this.checkBoxMatchCase.Font);
			this.checkBoxMatchCase.Width = (int)textSize.Width + 17;
			textSize = graphic.MeasureString(this.checkBoxWholeWordOnly.Text, this.checkBoxWholeWordOnly.Font);
			this.checkBoxWholeWordOnly.Width = (int)textSize.Width + 17;
			textSize = graphic.MeasureString(this.checkBoxUseWildcard.Text, this.checkBoxUseWildcard.Font);
			this.checkBoxUseWildcard.Width = (int)textSize.Width + 17;

			textSize = graphic.MeasureString(this.checkBoxRestriction.Text, this.checkBoxRestriction.Font);
			checkBoxRestriction.Width = (int)textSize.Width + 17;

			textSize = graphic.MeasureString(this.labelRestrictionName.Text, this.labelRestrictionName.Font);
			textSize1 = graphic.MeasureString(this.labelRestrictionFolder.Text, this.labelRestrictionFolder.Font);
			// Both restriction labels take the wider width, so the type combo box and the folder
			// picker start at the same x.
			maxWidth = (int)Math.Max(textSize.Width, textSize1.Width) + 1;
			labelRestrictionName.Width = maxWidth;
			labelRestrictionFolder.Width = maxWidth;
            comboBoxHmiType.Left = folderPathUITypeControl.Left = labelRestrictionFolder.Right + space;

			textSize = graphic.MeasureString(checkBoxByDate.Text, checkBoxByDate.Font);
			checkBoxByDate.Width = (int)textSize.Width + 17;
			textSize = graphic.MeasureString(radioButtonMonth.Text, radioButtonMonth.Font);
			textSize1 = graphic.MeasureString(radioButtonBetweenDates.Text, radioButtonBetweenDates.Font);
			maxWidth = (int)Math.Max(textSize.Width, textSize1.Width);
			textSize = graphic.MeasureString(labelFromDate.Text, labelFromDate.Font);
			// The radio column is as wide as the wider radio text plus 18 px or the "from" label
			// text plus 1 px, whichever is larger; the spinners and date pickers start after it.
			maxWidth = (int)Math.Max(textSize.Width + 1, maxWidth + 18);
			radioButtonMonth.Width = maxWidth;
			radioButtonDay.Width = maxWidth;
			radioButtonBetweenDates.Width = maxWidth;

            this.numericUpDownMonth.Left = this.numericUpDownDay.Left = this.dateTimePickerFromDate.Left = this.dateTimePickerToDate.Left = radioButtonMonth.Right + space;

            this.labelMonthsBeforeToday.Left = this.labelDaysBeforeToday.Left = this.numericUpDownMonth.Right + space;
			textSize = graphic.MeasureString(labelMonthsBeforeToday.Text, labelMonthsBeforeToday.Font);
            this.labelMonthsBeforeToday.Width = (int)textSize.Width + 1;
			textSize = graphic.MeasureString(labelDaysBeforeToday.Text, labelDaysBeforeToday.Font);
            this.labelDaysBeforeToday.Width = (int)textSize.Width + 1;

			textSize = graphic.MeasureString(checkBoxByRef.Text, checkBoxByRef.Font);
			checkBoxByRef.Width = (int)textSize.Width + 17;

			textSize = graphic.MeasureString(checkBoxNotUsedExist.Text, checkBoxNotUsedExist.Font);
			textSize1 = graphic.MeasureString(checkBoxUsedExist.Text, checkBoxUsedExist.Font);
			maxWidth = (int)Math.Max(textSize.Width, textSize1.Width) + 17;

            // The two reference checkboxes share one width, so the "used by" and "not used by"
            // combo boxes line up.
            checkBoxNotUsedExist.Width = checkBoxUsedExist.Width = maxWidth;

            this.comboBoxNotUsedBy.Left = this.comboBoxUsedBy.Left = checkBoxNotUsedExist.Right + space;

			textSize = graphic.MeasureString(checkBoxUsedNotExist.Text, checkBoxUsedNotExist.Font);
			checkBoxUsedNotExist.Width = (int)textSize.Width + 17;
		}

		/// <summary>
		/// Move the whole radioButton and textbox region by length
		/// </summary>
		private void EnlargeRadioButtons(int width)
		{
			// Widens the radio column and the "from" label by the given amount and shifts every
			// input to their right by the same amount, so the columns keep their alignment.
			this.radioButtonMonth.Width += width;
			this.radioButtonDay.Width += width;
			this.radioButtonBetweenDates.Width += width;
			this.labelFromDate.Width += width;

			this.numericUpDownDay.Left += width;
			this.numericUpDownMonth.Left += width;
			this.dateTimePickerFromDate.Left += width;
			this.dateTimePickerToDate.Left += width;
			this.labelMonthsBeforeToday.Left += width;
			this.labelDaysBeforeToday.Left += width;
		}

		/// <summary>
		/// GetMultiLanguageString
		/// </summary>
		internal string GetMultiLanguageString(string resID)
		{
			// Looks up the string in the snap-in's resources first and falls back to this class's
			// resources when that result is empty; the second result is returned as it is.
			MultiLanguageString multilanguageString = new MultiLanguageString(resID, typeof(FindReplaceSnapIn));
			if (string.IsNullOrEmpty(multilanguageString.ToString()))
			{
				multilanguageString = new MultiLanguageString(resID, typeof(ObjectFindOption));
			}
			return multilanguageString.ToString();
		}

		/// <summary>
		/// FillNameToTypeHash
		/// </summary>
		internal void FillNameToTypeHash(bool fromInfoPool)
		{
			// Rebuilds the map of display names to full type names for cross-referenceable types,
			// then appends the sorted names to the three type combo boxes after any entries
			// already there. With a project info pool, a type qualifies when the pool's
			// "CrossReferenceable" entry for it is true; without one, each manager's type is
			// checked by CrossRefObject. A failure on one type is reported and the loop moves on
			// to the next type.
			this.nameToTypeNameHash.Clear();
			System.Collections.IList types = this.objectFindView.managerHost.GetTypesFullName();

			IHmiProject project = this.objectFindView.context.Project as IHmiProject;
			if (project != null && project.ManagersInfoPool != null)
			{
				System.Collections.IDictionary typeInfo = project.ManagersInfoPool.GetAllManagerInformation("CrossReferenceable");
				if (typeInfo != null)
				{
					foreach (string type in types)
					{
						try
						{
							object info = typeInfo[type];
							// The pool entry is read as a boxed bool; a missing entry (null) skips
							// the type.
							if (info != null && (bool)info)
							{
								if (fromInfoPool)
								{
									string name = project.ManagersInfoPool.GetNodeInfoFromInfoPool(type).DefaultName;
									if (name == null || name == "")
									{
										// Falls back to the last dotted segment of the full name.
										// Example: "A.B.Screen" has its last dot at index 3,
										// giving Substring(4, 6) = "Screen".
										int index = type.LastIndexOf(".");
										if (index >= 0)
										{
											name = type.Substring(index + 1, type.Length - index - 1);
										}
										else
										{
											name = type;
										}
									}
									// Makes a repeated display name unique with a counter. The
									// first repeat of "Tag" tries "Tag", which is taken, then
									// "Tag(0)", which is free. The next repeat skips "Tag" and
									// "Tag(0)" and gets "Tag(1)".
									if (nameToTypeNameHash.ContainsKey(name))
									{
										int i = 0;
										string uniqueName = name;
										while (nameToTypeNameHash.ContainsKey(uniqueName))
										{
											uniqueName = name + "(" + i.ToString() + ")";
											i++;
										}
										nameToTypeNameHash.Add(uniqueName, type);
									}
									else
									{
										nameToTypeNameHash.Add(name, type);
									}
								}
								else
								{

									string name = objectFindView.GetInternationName(type);
									// A localized name equal to the full type name counts as "no
									// translation", so the short last-segment name is used
									// instead.
									if (name == null || name == "" || name == type)
									{
										int index = type.LastIndexOf(".");
										if (index >= 0)
										{
											name = type.Substring(index+1, type.Length - index - 1);
										}
										else
										{
                                            name = type;
										}
									}
									if (nameToTypeNameHash.ContainsKey(name))
									{
										int i = 0;
										string uniqueName = name;
										while (nameToTypeNameHash.ContainsKey(uniqueName))
										{
											uniqueName = name + "(" + i.ToString() + ")";
											i++;
										}
										nameToTypeNameHash.Add(uniqueName, type);
									}
									else
									{
										nameToTypeNameHash.Add(name, type);
									}
								}
							}
						}
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (StackOverflowException)
                        {
                            throw;
                        }
                        catch (Exception e)
						{
							FindReplaceSnapIn.HandleException("ObjectFindOption:FillNameToTypeHash", this, e);
						}
					}
				}
			}
			else
			{
				// Without a project info pool, the managers are walked directly and each one's
				// type is checked for cross-reference support.
				IEnumerator iter = objectFindView.managerHost.GetEnumerator();
				if (iter == null)
					return;
				iter.Reset();
				while(iter.MoveNext())
				{
					HmiObjectManager manager = iter.Current as HmiObjectManager;
					if (manager != null)
					{
						string type = manager.HmiType.FullName;
						if (CrossRefObject.IsCrossReferenceableType(manager.HmiType, objectFindView.context))
						{
							string name = objectFindView.GetInternationName(type);
							if (name == null || name == "" || name == type)
							{
								int index = type.LastIndexOf(".");
								if (index >= 0)
								{
									name = type.Substring(index+1, type.Length - index - 1);
								}
								else
								{
									name = type;
								}
							}
							if (nameToTypeNameHash.ContainsKey(name))
							{
								int i = 0;
								string uniqueName = name;
								while (nameToTypeNameHash.ContainsKey(uniqueName))
								{
									uniqueName = name + "(" + i.ToString() + ")";
									i++;
								}
								nameToTypeNameHash.Add(uniqueName, type);
							}
							else
							{
								nameToTypeNameHash.Add(name, type);
							}
						}
					}
				}
			}

			// Sorting the keys with the default comparer puts the type names in alphabetical
			// order; the "any type" entry added earlier stays at index 0.
			ArrayList typeList = new ArrayList(nameToTypeNameHash.Keys);
			typeList.Sort(0, typeList.Count, null);
			foreach (string name in typeList)
			{
				comboBoxUsedBy.Items.Add(name);
				comboBoxHmiType.Items.Add(name);
				comboBoxNotUsedBy.Items.Add(name);
			}

            comboBoxUsedBy.SelectedIndex = comboBoxHmiType.SelectedIndex = comboBoxNotUsedBy.SelectedIndex = 0;
		}

		/// <summary>
		/// Registers this control once with the help service. Labels share the control's general
		/// tooltip text, and every other child gets the "&lt;Name&gt;.ToolTipText" string from the
		/// snap-in's resources.
		/// </summary>
		private void RegisterHelpInterface()
		{
			IHmiHelp Help = this.objectFindView.context.GetService(typeof(IHmiHelp)) as IHmiHelp;
			if (Help != null && this.helpRegistered == false)
			{
				Help.RegisterHelpInterface(this);
				MultiLanguageString helpString = new MultiLanguageString("objectFindOption.ToolTipText", typeof(FindReplaceSnapIn));
				foreach (Control item in this.Controls)
				{
					if (item is Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label)
					{
						Help.RegisterHelp(item, ObjectFindOption.HELP_KEY, helpString);
					}
					else
					{
						MultiLanguageString itemString = new MultiLanguageString(item.Name + ".ToolTipText", typeof(FindReplaceSnapIn));
						Help.RegisterHelp(item, ObjectFindOption.HELP_KEY, itemString);
					}
				}
				this.helpRegistered = true;
			}
		}

		#endregion Constructor

		#region Event calls

		/// <summary>
		/// Cleans up once, guarded by isDisposed. It signals a stop, stops the timer, cancels a
		/// running task and detaches every handler wired in this class. It then unregisters help,
		/// removes and disposes the editor controls, clears the lists and disposes the token source
		/// before calling the base.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
            if (isDisposed)
            {
                return;
            }
			if( disposing )
			{
				this.handleResize = false; //must since WM_PAINT message may call Resize event handler when usually when closing the view

				//stop search while closing the view
				this.stopSearchFlag = true;

				if (timerToDisplayResult != null)
				{
					timerToDisplayResult.Stop();
					timerToDisplayResult.Dispose();
				}

				// Cancellation is requested only while the task reports Running; a task that has
				// already finished needs nothing.
				if (searchTask != null && searchTask.Status == TaskStatus.Running)
				{
					try
					{
						searchThreadCancellationTokenSource.Cancel();
					}
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch
					{
                        //cancellationTokenSource disposed or on exception with OperationCanceledException
					}
				}

                 if(comboBoxFindObjectNamePattern != null) comboBoxFindObjectNamePattern.KeyUp -=
                        new System.Windows.Forms.KeyEventHandler(this.OnComboBoxFindObjectNamePatternKeyUp);
				if(comboBoxHmiType != null) comboBoxHmiType.SelectedIndexChanged -=
					new System.EventHandler(this.OnComboBoxHmiTypeSelectedIndexChanged);
				if(checkBoxStringFiltering != null)
					checkBoxStringFiltering.CheckedChanged -= new System.EventHandler(this.checkBoxStringFiltering_CheckedChanged);
				if(buttonOpenClose != null)
					buttonOpenClose.Click -= new System.EventHandler(this.buttonOpenClose_Click);
				if(buttonFindNow != null) buttonFindNow.Click -= new System.EventHandler(this.buttonFindNow_Click);
				if(checkBoxByDate != null)
					checkBoxByDate.CheckedChanged -= new System.EventHandler(this.checkBoxByDate_CheckedChanged);
				if(checkBoxRestriction != null)
					checkBoxRestriction.CheckedChanged -= new System.EventHandler(this.checkBoxRestriction_CheckedChanged);
				if(radioButtonMonth != null)
					radioButtonMonth.CheckedChanged -= new System.EventHandler(this.radioButtonMonth_CheckedChanged);
				if(radioButtonDay != null)
					radioButtonDay.CheckedChanged -= new System.EventHandler(this.radioButtonDay_CheckedChanged);
				if(radioButtonBetweenDates != null)
					radioButtonBetweenDates.CheckedChanged -= new System.EventHandler(this.radioButtonBetweenDates_CheckedChanged);
				if(checkBoxByRef != null)
					checkBoxByRef.CheckedChanged -= new System.EventHandler(this.checkBoxByRef_CheckedChanged);
				if(buttonHideOptions != null)
					buttonHideOptions.Click -= new System.EventHandler(this.buttonHideOptions_Click);
				if(linkLabelOpenAdvancedOptions != null)
					linkLabelOpenAdvancedOptions.LinkClicked -= new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenAdvancedOptions_LinkClicked);
				if(checkBoxNotUsedExist != null)
					checkBoxNotUsedExist.CheckedChanged -= new System.EventHandler(this.checkBoxNotUsedExist_CheckedChanged);
				if(checkBoxUsedExist != null)
					checkBoxUsedExist.CheckedChanged -= new System.EventHandler(this.checkBoxUsedExist_CheckedChanged);
				if(checkBoxUsedNotExist != null)
					checkBoxUsedNotExist.CheckedChanged -= new System.EventHandler(this.checkBoxUsedNotExist_CheckedChanged);
				if(buttonStopSearch != null)
					buttonStopSearch.Click -= new System.EventHandler(this.buttonStopSearch_Click);
				if(timerToDisplayResult != null)
					timerToDisplayResult.Tick -= new System.EventHandler(this.OnTimedEvent);
				if(dateTimePickerFromDate != null)
					dateTimePickerFromDate.HandleCreated -= new System.EventHandler(this.OnDateTimePickerFromDateHandleCreated);
				if(dateTimePickerFromDate != null)
					dateTimePickerFromDate.HandleDestroyed -= new System.EventHandler(this.OnDateTimePickerFromDateHandleDestroyed);
				if(dateTimePickerToDate != null)
					dateTimePickerToDate.HandleCreated -= new System.EventHandler(this.OnDateTimePickerToDateHandleCreated);
				if(dateTimePickerToDate != null)
					dateTimePickerToDate.HandleDestroyed -= new System.EventHandler(this.OnDateTimePickerToDateHandleDestroyed);
				if(linkLabelOpenAdvancedOptions != null)
					linkLabelOpenAdvancedOptions.HandleCreated -= new System.EventHandler(this.OnLinkLabelOpenAdvancedOptionsHandleCreated);
				if(linkLabelOpenAdvancedOptions != null)
					linkLabelOpenAdvancedOptions.HandleDestroyed -= new System.EventHandler(this.OnLinkLabelOpenAdvancedOptionsHandleDestroyed);
				if(linkLabelPreviousPage != null)
					linkLabelPreviousPage.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.linkLabelPreviousPage_MouseClick);
				if(linkLabelNextPage != null)
					linkLabelNextPage.MouseClick -= new System.Windows.Forms.MouseEventHandler(this.linkLabelNextPage_MouseClick);
				if(recordsPerPage != null)
					recordsPerPage.SelectedIndexChanged -= new System.EventHandler(this.recordsPerPage_SelectedIndexChanged);

				if (this.objectFindView != null)
				{
					IHmiHelp Help = this.objectFindView.context.GetService(typeof(IHmiHelp)) as IHmiHelp;
					if (Help != null)
					{
						Help.UnregisterHelp(this);
					}
					// Clearing the view reference here is what OnResize's null check relies on
					// after disposal.
					this.objectFindView = null;
				}
				if (folderPathUITypeControl != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, folderPathUITypeControl);
					folderPathUITypeControl.Dispose();
					folderPathUITypeControl = null;
				}

				if (comboBoxHmiType != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxHmiType);
					comboBoxHmiType.Dispose();
					comboBoxHmiType = null;
				}
				if (comboBoxFindObjectNamePattern != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxFindObjectNamePattern);
					comboBoxFindObjectNamePattern.Dispose();
					comboBoxFindObjectNamePattern = null;
				}
				if (comboBoxDate != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxDate);
					comboBoxDate.Dispose();
					comboBoxDate = null;
				}
				if (comboBoxNotUsedBy != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxNotUsedBy);
					comboBoxNotUsedBy.Dispose();
					comboBoxNotUsedBy = null;
				}
				if (comboBoxUsedBy != null)
				{
                    CrossRefGridView.SafeRemoveControlFromContainer(this, comboBoxUsedBy);
					comboBoxUsedBy.Dispose();
					comboBoxUsedBy = null;
				}

				if( components != null )
					components.Dispose();

				if (enabledControls != null)
				{
					enabledControls.Clear();
					enabledControls = null;
				}
				if (this.findTextList != null)
				{
					this.findTextList.Clear();
					this.findTextList = null;
				}

				if (this.nameToTypeNameHash != null)
				{
					this.nameToTypeNameHash.Clear();
					this.nameToTypeNameHash = null;
				}

                searchTask = null;

				if (this.visibleControls != null)
				{
					this.visibleControls.Clear();
					this.visibleControls = null;
				}

                // The token source is disposed only at the end, after any cancellation above has
                // been requested.
                searchThreadCancellationTokenSource?.Dispose();

                this.isDisposed = true;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// StartWorkTask
		/// </summary>
		private void StartWorkTask()
		{
			// Runs on the Task's thread. If the host's synchronizing object needs an invoke and
			// the application is not stopped, PerformSearch is posted to the UI thread and this
			// method returns at once, which ends the Task while the search is still queued.
			// Otherwise PerformSearch runs directly on this thread.
			try
			{
				IConfiguration iconfig = this.objectFindView.context.GetService(typeof(IConfiguration)) as IConfiguration;
				if (iconfig.SynchronizeInvoke.InvokeRequired && iconfig.ApplicationMode != ApplicationModes.Stopped)
				{
					PerformSearchHandler invokeDelegate = new PerformSearchHandler(this.PerformSearch);
					iconfig.SynchronizeInvoke.BeginInvoke(invokeDelegate, new object[0]);
				}
				else
				{
					PerformSearch();
				}
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception ex)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:StartWorkThread", this, ex);
			}
			finally
			{
				// Posted to the UI thread, so the options come back after buttonFindNow_Click has
				// disabled them, and after a search that was queued there with BeginInvoke.
				BeginInvoke(new Action(() =>
				{
					buttonStopSearch.Enabled = false;
					EnableAllOptions();
					buttonFindNow.Enabled = true;
				}));
			}
		}


		/// <summary>
		/// Chooses the search from the visibility of the date checkbox, which ShowAdvancedOptions
		/// shows and HideAdvancedOptions hides. Visible is also false while the panel is collapsed,
		/// and that case takes the simple search. The advanced path reads CurrentSearchOptions,
		/// which reads the controls.
		/// </summary>
		private void PerformSearch()
		{
			if (!checkBoxByDate.Visible)
			{
				objectFindView.SimpleSearch(comboBoxFindObjectNamePattern.Text);
			}
			else
			{
				objectFindView.AdvancedSearch(CurrentSearchOptions);
			}
		}

		/// <summary>
		/// Binds the page-size combo box to four fixed sizes (50, 100, 200, 500), each with the
		/// localized suffix, and selects the given index. OnCultureChanged passes the current index
		/// so the choice survives a language change.
		/// </summary>
		private void InitComboBoxRecordsPerPage(int index = 0)
		{
            string numRecordText = new MultiLanguageString("recordsPerPage", typeof(ObjectFindOption)).ToString();
			// Shows the raw counters, "0 / 0" before any search; InitPageNumber later replaces
			// this with the one-based form.
			this.pageNumber.Text = "" + currentPageNo + " / " + totalPage;

            System.ComponentModel.BindingList<RecordsPerPageItem> bindingList =
                new System.ComponentModel.BindingList<RecordsPerPageItem>
                {
                    new RecordsPerPageItem { DisplayName = " 50 " + numRecordText, Value = 50 },
                    new RecordsPerPageItem { DisplayName = " 100 " + numRecordText, Value = 100 },
                    new RecordsPerPageItem { DisplayName = " 200 " + numRecordText, Value = 200 },
                    new RecordsPerPageItem { DisplayName = " 500 " + numRecordText, Value = 500 }
                };
            this.recordsPerPage.DataSource = bindingList;
            this.recordsPerPage.DisplayMember = "DisplayName";
            this.recordsPerPage.ValueMember = "Value";

            this.recordsPerPage.SelectedIndex = index;
        }

		/// <summary>
		/// Collapses or expands the whole panel together with the view's splitter. Resize handling
		/// is off while the panel shrinks and is switched back on at the end of either branch,
		/// after the view has redone its layout.
		/// </summary>
		private void buttonOpenClose_Click(object sender, System.EventArgs eventArgs)
		{
			if (this.optionsVisible)
			{
				this.handleResize = false;
				HideAllOptions();
				objectFindView.HideSplitter();
			}
			else
			{
				ShowAllOptions();
				objectFindView.ShowSplitter();
			}

			objectFindView.DoResize();
			this.Refresh();
			this.handleResize = true;
		}

		/// <summary>
		/// Starts a search. It resets paging, makes sure DoDelayInit has run and records the
		/// pattern in the history. It then lets the snap-in hook its events, starts a new Task with
		/// a fresh token source, clears the grid and starts the result timer. Last, it disables the
		/// options; StartWorkTask's posted callback turns them back on.
		/// </summary>
		private void buttonFindNow_Click(object sender, System.EventArgs eventArgs)
		{
			//disable find now, enable stop
			buttonFindNow.Enabled = false;
			buttonStopSearch.Enabled = true;

			onePageShown = false;

			this.stopSearchFlag = false;
			// A zero count makes the first timer tick draw whatever has been found so far.
			this.lastObjectNumber = 0;
			this.totalPage = 0;
			this.currentPageNo = 0;
            InitPageNumber();

			try
			{
				DoDelayInit();
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception e)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:buttonFindNow_click", this, e);
			}
			RecordNamePatternString();

			if (this.objectFindView.inSnapIn != null)
			{
				FindReplaceSnapIn findReplaceSnapIn = (FindReplaceSnapIn)this.objectFindView.inSnapIn;
				if(findReplaceSnapIn!=null)
                {
                    findReplaceSnapIn.DoFindObjectsHookEvents();
                }
			}
                searchThreadCancellationTokenSource = new CancellationTokenSource();
                // The token is passed to the Task, so a cancellation requested before the task
                // begins running leaves it in the Canceled state.
                searchTask = new Task(this.StartWorkTask, searchThreadCancellationTokenSource.Token);
                try
                {
                    searchTask.Start();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                    // If the Task cannot be started, the search is run on the current thread
                    // instead.
                    StartWorkTask();
                }

                // The timer is created once and reused by later searches; its Tick handler is
                // detached again in Dispose.
                if (timerToDisplayResult == null)
                {
                    timerToDisplayResult = new UtahTimer();
                    timerToDisplayResult.Interval = 400;
                    timerToDisplayResult.Tick += new System.EventHandler(this.OnTimedEvent);
                }

                // The grid is cleared before the timer starts, so partial results of the new
                // search start from an empty list.
                this.objectFindView.crossRefGridView.Clear();
                timerToDisplayResult.Start();
            DisableAllOptions();
		}

		/// <summary>
		/// Sets the stop flag, requests cancellation if the task is running, and gives the buttons
		/// and options back to the user at once, without waiting for the task to end.
		/// </summary>
		internal void buttonStopSearch_Click(object sender, System.EventArgs eventArgs)
		{
			this.stopSearchFlag = true;

			if (searchTask != null && searchTask.Status == TaskStatus.Running)
            {
                searchThreadCancellationTokenSource.Cancel();
			}

			buttonFindNow.Enabled = true;
			buttonStopSearch.Enabled = false;
			EnableAllOptions();
        }

		private void buttonHideOptions_Click(object sender, System.EventArgs eventArgs)
		{
			HideAdvancedOptions();
			this.Refresh();
		}

		/// <summary>
		/// Shows or hides the date rows, then moves the reference group below them; the groups
		/// above are not affected.
		/// </summary>
		private void checkBoxByDate_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			//enable the controls for date if the checkbox id checked
			if(this.checkBoxByDate.Checked)
				ShowDateOptions();
			else
				HideDateOptions();

			AdjustByRefPositions();
			this.Refresh();
		}

		/// <summary>
		/// The reference group is the last one, so toggling it needs no repositioning of other
		/// rows.
		/// </summary>
		private void checkBoxByRef_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(this.checkBoxByRef.Checked)
				ShowReferenceOptions();
			else
				HideReferenceOptions();

			this.Refresh();
		}

		/// <summary>
		/// Toggling the restriction rows shifts everything below, so the date group and then the
		/// reference group are placed again.
		/// </summary>
		private void checkBoxRestriction_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(this.checkBoxRestriction.Checked)
				ShowRestrictionOptions();
			else
				HideRestrictionOptions();

			AdjustByDatePositions();
			this.Refresh();

		}

		/// <summary>
		/// String-filter rows sit at the top of the advanced options, so the whole cascade from the
		/// restriction group down is redone.
		/// </summary>
		private void checkBoxStringFiltering_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(this.checkBoxStringFiltering.Checked)
			{
				ShowStringFilteringOptions();
			}
			else
			{
				HideStringFilteringOptions();
			}

			AdjustByRestrictionPositions();
			this.Refresh();
		}

		/// <summary>
		/// Keeps at least one of the three reference modes checked: if unchecking "used" would
		/// leave none checked, it is checked again. The "used by" type combo box is enabled only
		/// while its mode is on.
		/// </summary>
		private void checkBoxUsedExist_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(!checkBoxNotUsedExist.Checked && !checkBoxUsedNotExist.Checked)
			{
				this.checkBoxUsedExist.Checked = true;
			}

			if (this.checkBoxUsedExist.Checked)
				this.comboBoxUsedBy.Enabled = true;
			else
				this.comboBoxUsedBy.Enabled = false;

			this.Refresh();
		}
		/// <summary>
		/// Same rule for "not used": it cannot be the last mode to go unchecked, and its combo box
		/// follows its state.
		/// </summary>
		private void checkBoxNotUsedExist_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(!checkBoxUsedExist.Checked && !checkBoxUsedNotExist.Checked)
			{
				this.checkBoxNotUsedExist.Checked = true;
			}

			if (this.checkBoxNotUsedExist.Checked)
				this.comboBoxNotUsedBy.Enabled = true;
			else
				this.comboBoxNotUsedBy.Enabled = false;

			this.Refresh();
		}
		/// <summary>
		/// Checking "used but not existing" locks the other two modes and both type combo boxes.
		/// Unchecking it unlocks the two boxes and re-enables only the combo boxes whose mode is
		/// checked.
		/// </summary>
		private void checkBoxUsedNotExist_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			if(checkBoxUsedNotExist.Checked == true)
			{
				this.checkBoxUsedExist.Enabled = false;
				this.checkBoxNotUsedExist.Enabled = false;
				this.comboBoxUsedBy.Enabled = false;
				this.comboBoxNotUsedBy.Enabled = false;
			}
			else
			{
				this.checkBoxUsedExist.Enabled = true;
				this.checkBoxNotUsedExist.Enabled = true;
				if (this.checkBoxUsedExist.Checked)
					this.comboBoxUsedBy.Enabled = true;
				if (this.checkBoxNotUsedExist.Checked)
					this.comboBoxNotUsedBy.Enabled = true;
			}
			this.Refresh();
		}

		/// <summary>
		/// DoDelayInit runs before the advanced options appear, so the type combo boxes and the
		/// folder picker are filled and bound first.
		/// </summary>
		private void linkLabelOpenAdvancedOptions_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs eventArgs)
		{
			DoDelayInit();
			ShowAdvancedOptions();
			this.Refresh();
		}

		/// <summary>
		/// Ignored on the last page. Otherwise it moves one page on, shows that slice of
		/// foundObjectList and disables Next when the last page is reached.
		/// </summary>
		private void linkLabelNextPage_MouseClick(object sender, MouseEventArgs e)
		{
			if ( currentPageNo == totalPage - 1)
			{
				return;
			}

			this.currentPageNo++;

			this.objectFindView.ShowResult(
				this.GetPageItems(objectFindView.foundObjectList, currentSearchOption.NumberOfVisibleRowsPerPage));

			InitPageNumber();

			this.linkLabelPreviousPage.Enabled = true;
			this.linkLabelFirstPage.Enabled = true;
			if (currentPageNo == totalPage - 1)
			{
				linkLabelNextPage.Enabled = false;
			}
		}

		/// <summary>
		/// Mirror of Next: ignored on page 0, otherwise it steps back and disables Previous when it
		/// reaches the first page.
		/// </summary>
		private void linkLabelPreviousPage_MouseClick(object sender, MouseEventArgs e)
		{
			if (currentPageNo == 0)
			{
				return;
			}

			this.currentPageNo--;

			this.objectFindView.ShowResult(
				this.GetPageItems(objectFindView.foundObjectList, currentSearchOption.NumberOfVisibleRowsPerPage));

			InitPageNumber();

			linkLabelNextPage.Enabled = true;
			linkLabelLastPage.Enabled = true;
			if (currentPageNo == 0)
			{
				linkLabelPreviousPage.Enabled = false;
			}
		}

    /// <summary>
    /// Jumps to page 0 and disables First and Previous after InitPageNumber has set the link
    /// states.
    /// </summary>
    private void linkLabelFirstPage_MouseClick(object sender, MouseEventArgs e)
    {
      this.currentPageNo = 0;

      this.objectFindView.ShowResult(
        this.GetPageItems(this.objectFindView.foundObjectList, this.currentSearchOption.NumberOfVisibleRowsPerPage));

      this.InitPageNumber();

      this.linkLabelPreviousPage.Enabled = false;
      this.linkLabelFirstPage.Enabled = false;
    }

    /// <summary>
    /// Jumps to the page at index totalPage - 1 and disables Next and Last after InitPageNumber.
    /// </summary>
    private void linkLabelLastPage_MouseClick(object sender, MouseEventArgs e)
    {
      this.currentPageNo = totalPage - 1;

      this.objectFindView.ShowResult(
        this.GetPageItems(this.objectFindView.foundObjectList, this.currentSearchOption.NumberOfVisibleRowsPerPage));

      this.InitPageNumber();

      this.linkLabelNextPage.Enabled = false;
      this.linkLabelLastPage.Enabled = false;
    }

    /// <summary>
    /// Each date radio button enables only its own input: the month spinner, the day spinner or the
    /// two date pickers.
    /// </summary>
    private void radioButtonMonth_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.numericUpDownMonth.Enabled = true;
			this.numericUpDownDay.Enabled = false;
			this.dateTimePickerFromDate.Enabled = false;
			this.dateTimePickerToDate.Enabled = false;
			this.Refresh();
		}

		private void radioButtonDay_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.numericUpDownMonth.Enabled = false;
			this.numericUpDownDay.Enabled = true;
			this.dateTimePickerFromDate.Enabled = false;
			this.dateTimePickerToDate.Enabled = false;
			this.Refresh();
		}

		private void radioButtonBetweenDates_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.numericUpDownMonth.Enabled = false;
			this.numericUpDownDay.Enabled = false;
			this.dateTimePickerFromDate.Enabled = true;
			this.dateTimePickerToDate.Enabled = true;
		}

		/// <summary>
		/// Applies a new page size, keeps the view near the same items, and redraws the current
		/// page. currentPageSize starts at 0, so the first change computes page 0 * 0 / size = 0.
		/// </summary>
		private void recordsPerPage_SelectedIndexChanged(object sender, EventArgs e)
		{
			int oldPageNo = currentPageNo;
			int oldPageSize = this.currentPageSize;
			this.currentSearchOption.NumberOfVisibleRowsPerPage = ((RecordsPerPageItem)this.recordsPerPage.SelectedItem).Value;
			this.currentPageSize = currentSearchOption.NumberOfVisibleRowsPerPage;
			// Keeps the view near the same place in the result list when the page size changes:
			// the new page holds the old page's first item. Example: page 3 (items 150-199) at 50
			// rows per page, switched to 100, gives 3 * 50 / 100 = 1 (items 100-199).
			// Math.Max stops the page number from going below 0.
			currentPageNo = Math.Max(0, oldPageNo * oldPageSize / currentSearchOption.NumberOfVisibleRowsPerPage);
            InitPageNumber();
            this.objectFindView.ShowResult(
                this.GetPageItems(objectFindView.foundObjectList, currentSearchOption.NumberOfVisibleRowsPerPage));
        }

		/// <summary>
		/// Stretches the right-hand editors to end at w, the larger of maxRight and the client
		/// width. Keeping w at least maxRight means they never shrink below the width the layout
		/// needs.
		/// </summary>
		internal void DoResize()
		{
			int w = System.Math.Max(this.maxRight, this.ClientSize.Width);

			buttonOpenClose.Width = w - buttonOpenClose.Left;
			buttonHideOptions.Width = w - buttonHideOptions.Left;
			comboBoxFindObjectNamePattern.Width = w - comboBoxFindObjectNamePattern.Left;
			comboBoxHmiType.Width = w - comboBoxHmiType.Left;
			folderPathUITypeControl.Width = w - folderPathUITypeControl.Left;
			comboBoxUsedBy.Width = w - comboBoxUsedBy.Left;
			comboBoxNotUsedBy.Width = w - comboBoxNotUsedBy.Left;
			dateTimePickerFromDate.Width = dateTimePickerToDate.Width = w - dateTimePickerFromDate.Left;
			comboBoxDate.Width = w - comboBoxDate.Left;
		}

		/// <summary>
		/// Does the same stretching as DoResize, then the base resize, a repaint and a new row
		/// count for partial-result display. It is skipped while handleResize is false or after
		/// disposal, and OnCultureChanged calls it with null arguments.
		/// </summary>
		protected override void OnResize(EventArgs eventArgs)
		{
            if (!handleResize || isDisposed)
                return;

            int w = System.Math.Max(this.maxRight, this.ClientSize.Width);
            // When the client area is wider than all content, nothing needs horizontal scrolling,
            // so the scroll position goes back to the origin.
            if (ClientSize.Width > maxRight + 1)
			{
				this.AutoScrollPosition = new Point(0, 0);
			}

			buttonOpenClose.Width = w - buttonOpenClose.Left;
			buttonHideOptions.Width = w - buttonHideOptions.Left;
			comboBoxFindObjectNamePattern.Width = w - comboBoxFindObjectNamePattern.Left;
			comboBoxHmiType.Width = w - comboBoxHmiType.Left;
			folderPathUITypeControl.Width = w - folderPathUITypeControl.Left;
			comboBoxUsedBy.Width = w - comboBoxUsedBy.Left;
			comboBoxNotUsedBy.Width = w - comboBoxNotUsedBy.Left;
			dateTimePickerFromDate.Width = dateTimePickerToDate.Width = w - dateTimePickerFromDate.Left;
			comboBoxDate.Width = w - comboBoxDate.Left;

			base.OnResize (eventArgs);

			this.Refresh();

			if (this.objectFindView != null)
			{
				int rowHeight = ((IGridLayout)objectFindView.crossRefGridView.CrossRefGrid).RowHeight;
				numberOfVisibleRows = base.ClientSize.Height / rowHeight + 1;
			}
		}

		/// <summary>
		/// Number of found objects at the last timer redraw; OnTimedEvent compares against it to
		/// skip redundant redraws.
		/// </summary>
		private int lastObjectNumber;
		/// <summary>
		/// Runs every 400 ms during a search. Once the task reports any status other than Running,
		/// it shows the final result, posts the paging update, updates the found-count label and
		/// returns with the timer stopped. While the task runs, the timer is paused during the
		/// redraw and restarted in finally.
		/// </summary>
		private void OnTimedEvent(System.Object source, System.EventArgs e)
		{
			if (this.searchTask.Status != TaskStatus.Running)
			{
				timerToDisplayResult.Stop();
				lastObjectNumber = 0;

				System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				try
				{
					this.objectFindView.ShowResult(true);

					// Posted rather than called, so the page counters are rebuilt after this tick,
					// from the final foundObjectList count.
					BeginInvoke(new Action(() => { InitPageNumber(); }));

					MultiLanguageString objectsFoundText = new MultiLanguageString("ObjectsFound", typeof(ObjectFindOption), this.objectFindView.foundObjectList.Count.ToString());
					this.objectFindView.objectFindViewWithLabel.labelInfo.Text = objectsFoundText.ToString();
					this.objectFindView.objectFindViewWithLabel.labelInfo.Refresh();

				}
				finally
				{
					// The cursor is restored before the cancellation check, because that check may
					// throw; a stopped search then ends the tick, as in the branch below.
					System.Windows.Forms.Cursor.Current = oldCursor;
					try
					{
						this.searchThreadCancellationTokenSource.Token.ThrowIfCancellationRequested();
					}
					catch (OperationCanceledException)
					{
					}
				}

				// Cleared so the next search starts with no page drawn.
				onePageShown = false;
				return;
			}
			timerToDisplayResult.Stop();
			try
			{
				// Redraws only on a change worth showing. Example with 12 visible rows: counts 5,
				// then 5, then 9 draw, skip, draw under the first rule. A count of 20 draws once
				// under the second rule and sets onePageShown, and 30 is then skipped because
				// lastObjectNumber (20) is not below 12.
				if(this.objectFindView.foundObjectList.Count <= this.NumberOfVisibleRows &&
					this.objectFindView.foundObjectList.Count != lastObjectNumber)
				{
					this.objectFindView.ShowResult(false);
					lastObjectNumber = this.objectFindView.foundObjectList.Count;
				}
				else if(this.objectFindView.foundObjectList.Count > this.NumberOfVisibleRows &&
					onePageShown == false)
				{
					this.objectFindView.ShowResult(false);
					onePageShown = true;
					lastObjectNumber = this.objectFindView.foundObjectList.Count;
				}
				else if(onePageShown == true && lastObjectNumber < this.NumberOfVisibleRows)
				{
					this.objectFindView.ShowResult(false);
					lastObjectNumber = this.objectFindView.foundObjectList.Count;
				}
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:OnTimedEvent", this, ex);
			}
			finally
			{
				timerToDisplayResult.Start();
			}
		}

		/// <summary>
		/// OnCultureChanged
		/// </summary>
		internal void OnCultureChanged(object sender, HmiObjectEventArgs args)
		{
			try
			{
				// While this flag is set, OnComboBoxHmiTypeSelectedIndexChanged returns at once,
				// so rebuilding the type list does not clear the folder handle.
				this.duringCultureChanged = true;
				string selectedTypeName="";
				
                if (comboBoxHmiType.SelectedIndex != 0)
                {
					selectedTypeName = (string)(nameToTypeNameHash[comboBoxHmiType.SelectedItem]);
				}

                InitComboBoxRecordsPerPage(recordsPerPage.SelectedIndex);

                // Saved before InitStrings rebuilds the controls and restored afterwards, if it
                // was set.
                HmiObjectHandle oldFolderHandle = currentSearchOption.folderHandle;

				InitStrings();
				if(selectedTypeName.Length>0)
				{
					foreach(string item in comboBoxHmiType.Items)
					{
						if(((string)(nameToTypeNameHash[item]))==selectedTypeName)
						{
							comboBoxHmiType.SelectedItem = item;
							break;
						}
					}
				}
				if(oldFolderHandle != HmiObjectHandle.Empty)
				{
					currentSearchOption.folderHandle = oldFolderHandle;
					// The folder converter, when available, gives a text built for the new
					// culture; otherwise the adapter's general converter formats the handle.
					// Reading CurrentSearchOptions here also copies the current control state into
					// the options object.
					HmiFolderHandleTypeConverter folderHandleConverter = folderPathUITypeControl.UITypeAdapter.TypeConverter as HmiFolderHandleTypeConverter;
					if(folderHandleConverter != null)
                        folderPathUITypeControl.EditControlString =
                            folderHandleConverter.ConvertToStringDuringCultureChanged(objectFindView.context, CurrentSearchOptions.folderHandle);
					else
                        folderPathUITypeControl.EditControlString =
                            folderPathUITypeControl.UITypeAdapter.TypeConverter.ConvertToString(CurrentSearchOptions.folderHandle);
				}
				this.OnResize(null);
				this.Refresh();
			}
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (StackOverflowException)
            {
                throw;
            }
            catch (Exception e)
			{
				FindReplaceSnapIn.HandleException("ObjectFindOption:OnCultureChanged", this, e);
			}
			finally
			{
				this.duringCultureChanged = false;
			}
		}

		// press enter in the ComboBoxFindObjectPattern will start the finding
		internal void OnComboBoxFindObjectNamePatternKeyUp(object sender, System.Windows.Forms.KeyEventArgs eventArgs)
		{
			// Enter runs the same path as the Find Now button, with null sender and arguments.
			if (eventArgs.KeyCode == Keys.Enter)
			{
				buttonFindNow_Click(null, null);
			}
		}

		/// <summary>
		/// A new type restriction clears the chosen folder and sets the folder picker's starting
		/// type. "Any type" uses the project. Structure, recipe and screen item types use their
		/// containers. System functions use the project and disable the picker, and any other type
		/// is resolved from its name. A non-zero index with no selected item leaves the folder
		/// untouched.
		/// </summary>
		private void OnComboBoxHmiTypeSelectedIndexChanged (object sender, System.EventArgs eventArgs)
		{
			if (duringCultureChanged)
			{
				return;
			}
			currentSearchOption.hmiTypeName = "";
			if (comboBoxHmiType.SelectedIndex != 0)
            {
                if (comboBoxHmiType.SelectedItem == null)
                    return;
                currentSearchOption.hmiTypeName = (string)(nameToTypeNameHash[comboBoxHmiType.SelectedItem]);
            }
			this.currentSearchOption.folderHandle = HmiObjectHandle.Empty;
			folderPathUITypeControl.EditControlString = "";
			folderPathUITypeControl.RefreshContent();
			folderPathUITypeControl.Enabled = true;
			UIObjectPickerEditor uiobjectpickereditor = this.folderPathUITypeControl.TypeEditor as UIObjectPickerEditor;
			if (uiobjectpickereditor != null)
			{
				if(this.currentSearchOption.hmiTypeName == "")
				{
					uiobjectpickereditor.DefaultType = TypeResolver.Project;
				}
				else if(this.currentSearchOption.hmiTypeName == TypeResolver.StructureEntry.FullName)
				{
					uiobjectpickereditor.DefaultType = TypeResolver.Structure;
				}
				else if(this.currentSearchOption.hmiTypeName == TypeResolver.RecipeEntry.FullName)
				{
					uiobjectpickereditor.DefaultType = TypeResolver.Recipe;
				}
				else if(this.currentSearchOption.hmiTypeName == TypeResolver.ScreenItem.FullName)
				{
					uiobjectpickereditor.DefaultType = TypeResolver.Screen;
				}
				else if(this.currentSearchOption.hmiTypeName == TypeResolver.SystemFunction.FullName)
				{
					uiobjectpickereditor.DefaultType =TypeResolver.Project;
					this.folderPathUITypeControl.Enabled = false;
				}
				else
					uiobjectpickereditor.DefaultType = UtahTypeResolver.Resolve(this.currentSearchOption.hmiTypeName, null);
			}
		}

		/// <summary>
		/// Both showing and hiding the control reset paging to "0 / 0" and disable all four paging
		/// links.
		/// </summary>
		private void ObjectFindOption_VisibleChanged(object sender, System.EventArgs e)
		{
			currentPageNo = 0;
			totalPage = 0;
			pageNumber.Text = "" + (totalPage > 0 ? currentPageNo + 1 : 0) + " / " + totalPage;
			linkLabelPreviousPage.Enabled = false;
			linkLabelFirstPage.Enabled = false;
			linkLabelNextPage.Enabled = false;
			linkLabelLastPage.Enabled = false;
		}

		private void UpdateComboBoxUsedByState()
		{
			if(checkBoxNotUsedExist.Checked && checkBoxUsedNotExist.Checked)
			{
				comboBoxUsedBy.Enabled = false;
				comboBoxNotUsedBy.Enabled = false;
			}
			else
			{
				comboBoxUsedBy.Enabled = true;
				comboBoxNotUsedBy.Enabled = true;
			}
		}
		#endregion Event calls

		#region Utilities

		/// <summary>
		/// Clears the previous record, remembers which controls are enabled, then disables them.
		/// Stop is enabled afterwards so the running search can still be stopped.
		/// </summary>
		internal void DisableAllOptions()
		{
			enabledControls.Clear();
			foreach (Control item in this.Controls)
			{
				if (item.Enabled)
				{
					if (!enabledControls.Contains(item))
					{
						enabledControls.Add(item);
					}
					item.Enabled = false;
				}
			}
			this.buttonStopSearch.Enabled = true;
		}
		/// <summary>
		/// Re-enables exactly the recorded controls; Stop ends up disabled even if the loop just
		/// enabled it.
		/// </summary>
		internal void EnableAllOptions()
		{
			foreach (Control item in enabledControls)
			{
				item.Enabled = true;
			}
			this.buttonStopSearch.Enabled = false;
		}

		/// <summary>
		/// Collapses the panel to a 30 px strip as tall as the view, with only the "&gt;&gt;"
		/// button, stretched to full width. The advanced-options toggle that fits the current mode
		/// is added to the list first, so it comes back on expand even when it is hidden now.
		/// </summary>
		internal void HideAllOptions()
		{
			visibleControls.Clear();
			if(this.currentSearchOption.searchOption == SearchOption.Simple)
			{
				visibleControls.Add(this.linkLabelOpenAdvancedOptions);
			}
			else
			{
				visibleControls.Add(this.buttonHideOptions);
			}
			foreach (Control item in this.Controls)
			{
				if (item.Visible)
				{
					if (!visibleControls.Contains(item))
					{
						visibleControls.Add(item);
					}
					item.Hide();
				}
			}
			this.buttonOpenClose.Text = ">>";
			this.buttonOpenClose.Show();

			sizeBeforeHideOptions = this.Size;
            this.Size = new System.Drawing.Size(30, this.objectFindView.Size.Height);
            this.buttonOpenClose.Width = this.Width;
			this.optionsVisible = false;
		}

		/// <summary>
		/// Shows every control hidden by HideAllOptions and restores the saved size; the button
		/// text goes back to "&lt;&lt;".
		/// </summary>
		private void ShowAllOptions()
		{
			foreach (Control item in visibleControls)
			{
				item.Show();
			}
			this.buttonOpenClose.Text = "<<";
			this.buttonOpenClose.Show();

			this.Size = sizeBeforeHideOptions;
			this.optionsVisible = true;
		}

		/// <summary>
		/// Hides only the string-filter sub-options; the checkbox that controls them stays visible.
		/// </summary>
		private void HideStringFilteringOptions()
		{
			checkBoxUseWildcard.Hide();
			checkBoxMatchCase.Hide();
			checkBoxWholeWordOnly.Hide();
		}
		private void ShowStringFilteringOptions()
		{
			checkBoxUseWildcard.Show();
			checkBoxMatchCase.Show();
			checkBoxWholeWordOnly.Show();
		}

		private void HideRestrictionOptions()
		{
			this.labelRestrictionName.Hide();
			this.labelRestrictionFolder.Hide();
			this.comboBoxHmiType.Hide();
			this.folderPathUITypeControl.Hide();
		}
		private void ShowRestrictionOptions()
		{
			this.labelRestrictionName.Show();
			this.labelRestrictionFolder.Show();
			this.comboBoxHmiType.Show();
			this.folderPathUITypeControl.Show();
		}

		/// <summary>
		/// Places the restriction rows below the last visible string-filter row, one step apart.
		/// Example: filtering unchecked at Y 60 puts the restriction box at 84, the type row at 108
		/// and the folder row at 132. The date and reference groups follow.
		/// </summary>
		private void AdjustByRestrictionPositions()
		{
			int currentYPosition = 0;
			if(this.checkBoxStringFiltering.Checked)
				currentYPosition = checkBoxUseWildcard.Location.Y + YDistanceBetweenControls;
			else
				currentYPosition = checkBoxStringFiltering.Location.Y + YDistanceBetweenControls;

            checkBoxRestriction.Top = currentYPosition;
			labelRestrictionName.Top = currentYPosition + YDistanceBetweenControls;
			comboBoxHmiType.Top = labelRestrictionName.Top;
			labelRestrictionFolder.Top = currentYPosition + 2*YDistanceBetweenControls;
			folderPathUITypeControl.Top = labelRestrictionFolder.Top;
			AdjustByDatePositions();
		}

		/// <summary>
		/// Places the date rows below the folder row, or below the restriction box when that group
		/// is collapsed. Continuing the example with restriction collapsed at 84: date box 108,
		/// date kind 132, months 156, days 180, between 204, "to" row 228. The spinners and pickers
		/// sit 3 px lower than their radio buttons.
		/// </summary>
		private void AdjustByDatePositions()
		{
			int currentYPosition;
			if(!this.checkBoxRestriction.Checked)
				currentYPosition = checkBoxRestriction.Location.Y;
			else
				currentYPosition = this.folderPathUITypeControl.Location.Y;
			this.checkBoxByDate.Location = new Point(checkBoxByDate.Location.X, currentYPosition + YDistanceBetweenControls);
            this.comboBoxDate.Location = new Point(comboBoxDate.Location.X, this.checkBoxByDate.Location.Y + YDistanceBetweenControls);
			currentYPosition = comboBoxDate.Location.Y + YDistanceBetweenControls;

            this.radioButtonMonth.Location = new Point(radioButtonMonth.Location.X, currentYPosition);
			this.numericUpDownMonth.Location = new Point(numericUpDownMonth.Location.X, currentYPosition + 3);
			this.labelMonthsBeforeToday.Location = new Point(this.labelMonthsBeforeToday.Location.X, currentYPosition);

			currentYPosition = currentYPosition + YDistanceBetweenControls;
            this.radioButtonDay.Location = new Point(radioButtonDay.Location.X, currentYPosition);
			this.numericUpDownDay.Location = new Point(numericUpDownDay.Location.X, currentYPosition + 3);
			this.labelDaysBeforeToday.Location = new Point(this.labelDaysBeforeToday.Location.X, currentYPosition);

			currentYPosition = currentYPosition + YDistanceBetweenControls;
			this.radioButtonBetweenDates.Location = new Point(this.radioButtonDay.Location.X, currentYPosition);
			this.dateTimePickerFromDate.Location = new Point(this.dateTimePickerFromDate.Location.X, currentYPosition + 3);

			currentYPosition = currentYPosition + YDistanceBetweenControls;
			this.labelFromDate.Location = new Point(this.labelFromDate.Location.X, currentYPosition);
			this.dateTimePickerToDate.Location = new Point(this.dateTimePickerToDate.Location.X, currentYPosition + 3);

			AdjustByRefPositions();
		}

		/// <summary>
		/// Places the reference rows below the "to" date row, or below the date box when that group
		/// is collapsed. Example with the date box at 108: reference box 132, used 156, not used
		/// 180, used-not-existing 204; each type combo box shares its checkbox's row.
		/// </summary>
		private void AdjustByRefPositions()
		{
			int currentYPosition;
			if(!checkBoxByDate.Checked)
				currentYPosition = checkBoxByDate.Location.Y;
			else
				currentYPosition = dateTimePickerToDate.Location.Y;

			checkBoxByRef.Top = currentYPosition + YDistanceBetweenControls;
			checkBoxUsedExist.Top = currentYPosition + 2*YDistanceBetweenControls;
			checkBoxNotUsedExist.Top = currentYPosition + 3*YDistanceBetweenControls;
            checkBoxUsedNotExist.Top = currentYPosition + 4 * YDistanceBetweenControls;

			comboBoxUsedBy.Top = checkBoxUsedExist.Top;
			comboBoxNotUsedBy.Top = checkBoxNotUsedExist.Top;
		}

		/// <summary>
		/// Hides every date input, including the date-kind combo box; the checkbox that controls
		/// them stays visible.
		/// </summary>
		private void HideDateOptions()
		{
			radioButtonMonth.Hide();
			radioButtonDay.Hide();
			radioButtonBetweenDates.Hide();
			numericUpDownDay.Hide();
			numericUpDownMonth.Hide();
			comboBoxDate.Hide();
			dateTimePickerFromDate.Hide();
			dateTimePickerToDate.Hide();
			labelMonthsBeforeToday.Hide();
			labelDaysBeforeToday.Hide();
			labelFromDate.Hide();
		}

		private void ShowDateOptions()
		{
			radioButtonMonth.Show();
			radioButtonDay.Show();
			radioButtonBetweenDates.Show();
			numericUpDownDay.Show();
			numericUpDownMonth.Show();
			comboBoxDate.Show();
			dateTimePickerFromDate.Show();
			dateTimePickerToDate.Show();
			labelMonthsBeforeToday.Show();
			labelDaysBeforeToday.Show();
			labelFromDate.Show();
		}

		/// <summary>
		/// Hides the three reference modes and both type combo boxes; their checked states are
		/// kept.
		/// </summary>
		private void HideReferenceOptions()
		{
			checkBoxNotUsedExist.Hide();
			checkBoxUsedExist.Hide();
			checkBoxUsedNotExist.Hide();
			comboBoxUsedBy.Hide();
			comboBoxNotUsedBy.Hide();
		}
		private void ShowReferenceOptions()
		{
			checkBoxNotUsedExist.Show();
			checkBoxUsedExist.Show();
			checkBoxUsedNotExist.Show();
			comboBoxUsedBy.Show();
			comboBoxNotUsedBy.Show();
		}

		// HideAdvancedOptions() and ShowAdvancedOptions() are used for changing Simple Search to Advanced Search
		internal void ShowOption(SearchOption searchOption)
		{
			// Switches between simple and advanced mode; each helper also records the mode in the
			// shared options object.
			if(searchOption == SearchOption.Simple)
			{
				HideAdvancedOptions();
			}
			else
			{
				ShowAdvancedOptions();
			}
		}

		/// <summary>
		/// Hides the four group checkboxes and the children of checked groups, whose children are
		/// the only ones visible. Checked states are kept, so reopening advanced mode restores the
		/// same layout.
		/// </summary>
		internal void HideAdvancedOptions()
		{
			checkBoxStringFiltering.Hide();
			if(this.checkBoxStringFiltering.Checked)
			{
				HideStringFilteringOptions();
			}

			checkBoxRestriction.Hide();
			if(this.checkBoxRestriction.Checked)
			{
				HideRestrictionOptions();
			}

			checkBoxByDate.Hide();
			if(this.checkBoxByDate.Checked)
			{
				HideDateOptions();
			}

			checkBoxByRef.Hide();
			if(this.checkBoxByRef.Checked)
			{
				HideReferenceOptions();
			}
			linkLabelOpenAdvancedOptions.Show();
			buttonHideOptions.Hide();

			currentSearchOption.searchOption = SearchOption.Simple;
		}

		/// <summary>
		/// Shows the four group checkboxes and the children of checked groups, then swaps the
		/// advanced link for the hide button.
		/// </summary>
		internal void ShowAdvancedOptions()
		{
			//for setting by string
			checkBoxStringFiltering.Show();
			if(this.checkBoxStringFiltering.Checked)
			{
				ShowStringFilteringOptions();
			}

			//for setting by restrictions
			checkBoxRestriction.Show();
			if(this.checkBoxRestriction.Checked != false)
			{
				ShowRestrictionOptions();
			}

			//for setting by date
			checkBoxByDate.Show();
			if(this.checkBoxByDate.Checked)
			{
				ShowDateOptions();
			}

			//for setting by ref
			checkBoxByRef.Show();
			if(this.checkBoxByRef.Checked)
			{
				ShowReferenceOptions();
			}

			linkLabelOpenAdvancedOptions.Hide();
			buttonHideOptions.Show();

			currentSearchOption.searchOption = SearchOption.Advanced;
		}

		//--------- For the name of object find -------------
		private void RecordNamePatternString()
		{
			// Keeps the most recently searched pattern at the top of the drop-down list. A new
			// text is remembered and inserted at index 0. A known text is moved to the top and
			// selected: items [b, a] with a search for "a" remove index 1 and give [a, b].
			// Comparison is exact and case-sensitive, and an empty pattern is recorded too.
			string findText = comboBoxFindObjectNamePattern.Text;

			if (!findTextList.Contains(findText))
			{
				findTextList.Add(findText);
				comboBoxFindObjectNamePattern.Items.Insert(0, findText);
			}
			else
			{
				int index = 0;
				string objToRemove = null;
				foreach (string item in comboBoxFindObjectNamePattern.Items)
				{
					if (item == findText)
					{
						objToRemove = item;
						break;
					}
					++index;
				}
				// The index equals Count when the text is in the history but no longer in the
				// list, and then nothing is removed.
				if (index < comboBoxFindObjectNamePattern.Items.Count)
					comboBoxFindObjectNamePattern.Items.RemoveAt(index);
				if (objToRemove != null)
				{
					comboBoxFindObjectNamePattern.Items.Insert(0, objToRemove);
					comboBoxFindObjectNamePattern.SelectedIndex = 0;
				}
			}
		}

		private void InitPageNumber()
		{
			// Counts pages by rounding up: 230 objects at 100 per page give Ceiling(2.3) = 3. The
			// label shows the page one-based, as "1 / 3", or "0 / 0" for no results. An empty
			// result also resets the current page to 0 and disables every link.
			totalPage = (int)Math.Ceiling((double)objectFindView.foundObjectList.Count / (double)currentSearchOption.NumberOfVisibleRowsPerPage);
			pageNumber.Text = "" + (totalPage > 0 ? currentPageNo + 1 : 0) + " / " + totalPage;
			if (objectFindView.foundObjectList?.Count > 0)
			{
				linkLabelPreviousPage.Enabled = currentPageNo > 0;
				linkLabelFirstPage.Enabled = currentPageNo > 0;
				linkLabelNextPage.Enabled = currentPageNo < totalPage - 1;
				linkLabelLastPage.Enabled = currentPageNo < totalPage - 1;
			}
			else
			{
				currentPageNo = 0;
				linkLabelPreviousPage.Enabled = false;
				linkLabelFirstPage.Enabled = false;
				linkLabelNextPage.Enabled = false;
				linkLabelLastPage.Enabled = false;
			}
		}

		private ArrayList GetPageItems(ArrayList list, int pageSize)
		{
			// Slices the current page out of the list, clipping the end to the list's length: page
			// 2 at size 100 with 230 objects gives indexes 200 to 229, which is 30 items.
			int startIndex = currentPageNo * pageSize;
			int endIndex = startIndex + pageSize;
			if (endIndex > list.Count)
				endIndex = list.Count;
			return list.GetRange(startIndex, endIndex - startIndex);
		}
		#endregion Utilities

		#region ITestAutomationCase Members
		/// <summary>
		/// Test-automation entry point that drives the same handlers a user would trigger, looked
		/// up by action name. Setting a string option to true first opens advanced mode and string
		/// filtering. Returns false for an unknown name; NewVal must be a boxed bool for the flag
		/// actions.
		/// </summary>
		public bool ScriptUserAction(string ControlToAct, object NewVal)
		{
			switch (ControlToAct)
			{
				case "FindNow":
					buttonFindNow_Click(null, null);
					break;
				case "StopSearch":
					buttonStopSearch_Click(null, null);
					break;
				case "SearchOptions":
					if((bool)(NewVal))
						linkLabelOpenAdvancedOptions_LinkClicked(null, null);
					else
						buttonHideOptions_Click(null, null);
					break;
				case "StringFiltering":
					if((bool)NewVal == true)
						linkLabelOpenAdvancedOptions_LinkClicked(null, null);
					this.checkBoxStringFiltering.Checked = (bool)NewVal;
					break;
				case "WholeWordOnly":
					if((bool)NewVal == true)
					{
						linkLabelOpenAdvancedOptions_LinkClicked(null, null);
						this.checkBoxStringFiltering.Checked = (bool)NewVal;
					}
					this.checkBoxWholeWordOnly.Checked = (bool)NewVal;
					break;
				case "MatchCase":
					if((bool)NewVal == true)
					{
						linkLabelOpenAdvancedOptions_LinkClicked(null, null);
						this.checkBoxStringFiltering.Checked = (bool)NewVal;
					}
					this.checkBoxMatchCase.Checked = (bool)NewVal;
					break;
				case "NamePattern":
					this.comboBoxFindObjectNamePattern.Text = NewVal as string;
					break;
				default:
					return false;
			}
			return true;
		}
		#endregion

		#region Members

        /// <summary>
        /// Zero-based index of the page being shown.
        /// </summary>
        private int currentPageNo;
        private int totalPage;
        /// <summary>
        /// Page size that was in effect before the last page-size change;
        /// recordsPerPage_SelectedIndexChanged uses it to keep the view near the same items.
        /// </summary>
        private int currentPageSize;

        #endregion Members

        #region Components

        internal UITypeControlFolderPicker folderPathUITypeControl;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button buttonFindNow;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button buttonHideOptions;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button buttonOpenClose;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button buttonStopSearch;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxByDate;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxByRef;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxNotUsedExist;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxRestriction;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxUsedExist;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxUsedNotExist;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelRestrictionFolder;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelFindObjectNamePattern;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelRestrictionName;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelDaysBeforeToday;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelFromDate;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label labelMonthsBeforeToday;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NumericUpDown numericUpDownDay;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NumericUpDown numericUpDownMonth;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton radioButtonBetweenDates;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton radioButtonDay;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton radioButtonMonth;
        private DateTimePickerControl dateTimePickerFromDate;
        private DateTimePickerControl dateTimePickerToDate;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel linkLabelOpenAdvancedOptions;
        internal ComboBoxX comboBoxHmiType;
        private ComboBoxX comboBoxDate;
        private ComboBoxX comboBoxFindObjectNamePattern;
        private ComboBoxX comboBoxNotUsedBy;
        private ComboBoxX comboBoxUsedBy;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxMatchCase;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxStringFiltering;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxUseWildcard;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox checkBoxWholeWordOnly;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.ComboBox recordsPerPage;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel linkLabelFirstPage;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel linkLabelLastPage;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel linkLabelPreviousPage;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel linkLabelNextPage;
        private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label pageNumber;

        #endregion Components

        #region Implements IHmiHelpObjectSupport interface

        /// <summary>
        /// The help service gets tooltips by key: HELP_KEY for any point, the control's general
        /// tooltip string, and no actual value or help file.
        /// </summary>
        string IHmiHelpObjectSupport.GetActualValue(object sender, string key)
		{
			return null;
		}
		string IHmiHelpObjectSupport.GetHelpKey(object sender, Point ptMouse)
		{
			return HELP_KEY;
		}
        string IHmiHelpObjectSupport.GetHelpString(object sender, Point ptMouse)
		{
			return this.GetMultiLanguageString("objectFindOption.ToolTipText");
		}
		HelpSupportType IHmiHelpObjectSupport.GetSupportType()
		{
			return HelpSupportType.HelpSupportToolTipByKey;
		}
		string IHmiHelpObjectSupport.HelpFile(object sender)
		{
			return null;
		}

		/// <summary>
		/// Converts a screen point to client coordinates and returns the first visible child whose
		/// bounds contain it, in Controls order, or null.
		/// </summary>
		private System.Windows.Forms.Control HitTest(System.Drawing.Point point)
		{
			Point childPoint = this.PointToClient(point);
			foreach (Control item in this.Controls)
			{
				if (item.Bounds.Contains(childPoint) && item.Visible)
					return item;
			}
			return null;
		}
		/// <summary>
		/// The whole client area is the help target.
		/// </summary>
		public Rectangle GetHelpObjectRectangle(object sender)
		{
			return this.ClientRectangle;
		}
		#endregion

        #region Add AutoTest

        /// <summary>
        /// SetupAutoTest
        /// </summary>
        private void SetupAutoTest()
        {
            // These three controls get their test IDs through their window handles, which are set
            // when a handle is created and removed when it is destroyed, since a control can get a
            // new handle during its life.
            this.dateTimePickerFromDate.HandleCreated += new EventHandler(this.OnDateTimePickerFromDateHandleCreated);
			this.dateTimePickerFromDate.HandleDestroyed += new EventHandler(this.OnDateTimePickerFromDateHandleDestroyed);

			this.dateTimePickerToDate.HandleCreated += new EventHandler(this.OnDateTimePickerToDateHandleCreated);
			this.dateTimePickerToDate.HandleDestroyed += new EventHandler(this.OnDateTimePickerToDateHandleDestroyed);

			this.linkLabelOpenAdvancedOptions.HandleCreated += new EventHandler(this.OnLinkLabelOpenAdvancedOptionsHandleCreated);
			this.linkLabelOpenAdvancedOptions.HandleDestroyed += new EventHandler(this.OnLinkLabelOpenAdvancedOptionsHandleDestroyed);

            //Set Control ID for Form.
            this.SetAutotestId("253B070A-CCA7-4e0f-ABB8-EDAFD203F9BE");
            this.SetAutotestInfo("Object Find Option control");

            //Set Control ID for CheckBox.
            this.checkBoxByDate.SetAutotestId("0F66325E-15F0-4c55-A8DB-BE5D0DA9BF38");
            this.checkBoxByDate.SetAutotestInfo("Auto test check box by date");
            this.checkBoxByRef.SetAutotestId("EDC4F16C-30AD-4f66-A535-4B89EADCDA63");
            this.checkBoxByRef.SetAutotestInfo("Auto test check box byRef");
            this.checkBoxNotUsedExist.SetAutotestId("5B7C40DD-DBD9-48b2-B108-9BDE961CC831");
            this.checkBoxNotUsedExist.SetAutotestInfo("Auto test check box NotUsedExist");
            this.checkBoxRestriction.SetAutotestId("34F649EB-BB7A-467e-9061-10A90567EB4F");
            this.checkBoxRestriction.SetAutotestInfo("Auto test check box restriction");
            this.checkBoxUsedExist.SetAutotestId("0C0699FE-A8A9-4d4c-AA45-7DD8F5A2AF62");
            this.checkBoxUsedExist.SetAutotestInfo("Auto test check box by date");
            this.checkBoxUsedNotExist.SetAutotestId("A26E781E-6C0C-4869-B95F-2494BBC6F954");
            this.checkBoxUsedNotExist.SetAutotestInfo("Auto test check box UsedNotExist");

            this.checkBoxUseWildcard.SetAutotestId("FEB5BA91-273A-4d0f-B748-8A7115554134");
            this.checkBoxUseWildcard.SetAutotestInfo("Auto test check box UseWildcard");
            this.checkBoxStringFiltering.SetAutotestId("C03E407A-9FD3-4087-BEA7-890B72285A0E");
            this.checkBoxStringFiltering.SetAutotestInfo("Auto test check box string filtering");
            this.checkBoxWholeWordOnly.SetAutotestId("A768B8E6-E5BD-4d39-9BB7-79A1A3AA9B59");
            this.checkBoxWholeWordOnly.SetAutotestInfo("Auto test check box whole word only");
            this.checkBoxMatchCase.SetAutotestId("5CC1A7AC-687D-4150-97B8-F030976845D4");
            this.checkBoxMatchCase.SetAutotestInfo("Auto test check box match case");

            //Set Control ID for Button.
            this.buttonFindNow.SetAutotestId("C19C4C31-0B18-4096-9ABA-69E23AB11EFC");
            this.buttonFindNow.SetAutotestInfo("Auto test button FindNow");
            this.buttonHideOptions.SetAutotestId("D1A0CCDD-643C-4915-8560-8BCF2AA09E98");
            this.buttonHideOptions.SetAutotestInfo("Auto test button HideOptions");
            this.buttonOpenClose.SetAutotestId("51AB3CE8-3B45-4b83-B572-CEBDC4465EE3");
            this.buttonOpenClose.SetAutotestInfo("Auto test button OpenClose");
            this.buttonStopSearch.SetAutotestId("E5F03031-AA71-4cfa-8F77-02224F31571C");
            this.buttonStopSearch.SetAutotestInfo("Auto test button Stop Search");

            //Set Control ID for folderPathUITypeControl.
            this.folderPathUITypeControl.SetAutotestId("77501607-FC21-4268-B4A6-07152A463A24");
            this.folderPathUITypeControl.SetAutotestInfo("Auto test folder picker");

            //Set Control ID for NumericUpDownDay.
            this.numericUpDownDay.SetAutotestId("11616A45-4E8C-4b31-8011-29440BDC1FAC");
            this.numericUpDownDay.SetAutotestInfo("Auto test numeric up-down day");

            //Set Control ID for numericUpDownMonth.
            this.numericUpDownMonth.SetAutotestId("A5B98A5A-D00D-4250-83A5-3D2C4682DF7E");
            this.numericUpDownMonth.SetAutotestInfo("Auto test numeric up-down Month");

            //Set Control ID for RadioButtonBetweenDates.
            this.radioButtonBetweenDates.SetAutotestId("59C6A2F2-D0A7-408a-9538-A2B65BD1468E");
            this.radioButtonBetweenDates.SetAutotestInfo("Auto test radioButtonBetweenDates");

            //Set Control ID for RadioButtonDay.
            this.radioButtonDay.SetAutotestId("E387620B-28A3-45c4-8317-429E97512FB0");
            this.radioButtonDay.SetAutotestInfo("Auto test radioButtonDay");

            //Set Control ID for RadioButtonMonth.
            this.radioButtonMonth.SetAutotestId("4B5C6354-F98E-4ced-97DF-52231FE3F9AA");
            this.radioButtonMonth.SetAutotestInfo("Auto test radioButtonMonth");

        }

		/// <summary>
		/// Attaches a test ID and its description to a window handle; RemoveAutoTestID detaches
		/// both for the same handle.
		/// </summary>
		private void SetAutoTestID(IntPtr handle, string testID, string testInfo)
		{
			ControlID.SetID(handle, testID);
			ControlID.SetTestInfo(handle, testInfo);
		}

        /// <summary>
        /// RemoveAutoTestID
        /// </summary>
        /// <param name="handle">The IntPtr type handle param.</param>
        private void RemoveAutoTestID(IntPtr handle)
        {
            ControlID.RemoveID(handle);
            ControlID.RemoveTestInfo(handle);
        }

        private void OnDateTimePickerFromDateHandleCreated(object sender, EventArgs eventArgs)
		{
			this.SetAutoTestID(this.dateTimePickerFromDate.Handle, "ECCA5654-4041-44fe-8F73-400E0BD9E007", "Auto test DateTimePicker from date");
		}

		private void OnDateTimePickerFromDateHandleDestroyed(object sender, EventArgs eventArgs)
		{
			this.RemoveAutoTestID(this.dateTimePickerFromDate.Handle);
		}

		private void OnDateTimePickerToDateHandleCreated(object sender, EventArgs eventArgs)
		{
			this.SetAutoTestID(this.dateTimePickerToDate.Handle, "EF75D6BD-C22D-4db8-B5EC-4D1EAE69C8D4", "Auto test DateTimePicker to date");
		}

		private void OnDateTimePickerToDateHandleDestroyed(object sender, EventArgs eventArgs)
		{
			this.RemoveAutoTestID(this.dateTimePickerToDate.Handle);
		}

		private void OnLinkLabelOpenAdvancedOptionsHandleCreated(object sender, EventArgs eventArgs)
		{
			this.SetAutoTestID(this.linkLabelOpenAdvancedOptions.Handle, "5FDD117A-BC7B-4653-B8E3-F26193CDC30E", "Auto test Linklabel Advanced Options");
		}

		private void OnLinkLabelOpenAdvancedOptionsHandleDestroyed(object sender, EventArgs eventArgs)
		{
			this.RemoveAutoTestID(this.linkLabelOpenAdvancedOptions.Handle);
		}

		#endregion

        #region Designer Generated

        /// <summary>
        /// Builds the child controls and applies their resources. Its defaults are that "used",
        /// "not used" and wildcard are checked, months-before-today is the selected date mode, and
        /// both spinners start at their minimum of 1; Init later unchecks the wildcard box.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ObjectFindOption));
            buttonFindNow = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            buttonHideOptions = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            buttonOpenClose = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            buttonStopSearch = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Button();
            checkBoxByDate = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxByRef = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxMatchCase = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxNotUsedExist = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxRestriction = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxStringFiltering = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxUsedExist = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxUsedNotExist = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxUseWildcard = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            checkBoxWholeWordOnly = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox();
            comboBoxDate = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            comboBoxFindObjectNamePattern = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            comboBoxHmiType = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            comboBoxNotUsedBy = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            comboBoxUsedBy = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar.ComboBoxX();
            dateTimePickerFromDate = new Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace.DateTimePickerControl();
            dateTimePickerToDate = new Siemens.Welrator.Hmi.Utah.Common.UI.UITypeEditorInPlace.DateTimePickerControl();
            folderPathUITypeControl = new Siemens.Welrator.Hmi.Utah.FindReplace.UITypeControlFolderPicker();
            labelFindObjectNamePattern = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            labelRestrictionName = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            labelRestrictionFolder = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            labelMonthsBeforeToday = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            labelDaysBeforeToday = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            labelFromDate = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            numericUpDownDay = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NumericUpDown();
            numericUpDownMonth = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NumericUpDown();
            radioButtonBetweenDates = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton();
            radioButtonDay = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton();
            radioButtonMonth = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.RadioButton();
            linkLabelOpenAdvancedOptions = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel();
            recordsPerPage = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.ComboBox();
            linkLabelFirstPage = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel();
            linkLabelLastPage = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel();
            linkLabelPreviousPage = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel();
            linkLabelNextPage = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.LinkLabel();
            pageNumber = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            ((System.ComponentModel.ISupportInitialize)comboBoxDate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxFindObjectNamePattern.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxHmiType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxNotUsedBy.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxUsedBy.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDay).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMonth).BeginInit();
            SuspendLayout();
            // 
            // buttonFindNow
            // 
            componentResourceManager.ApplyResources(buttonFindNow, "buttonFindNow");
            buttonFindNow.IsSelectable = true;
            buttonFindNow.Name = "buttonFindNow";
            buttonFindNow.Click += new System.EventHandler(buttonFindNow_Click);
            // 
            // buttonHideOptions
            // 
            buttonHideOptions.BackColor = System.Drawing.SystemColors.ActiveCaption;
            componentResourceManager.ApplyResources(buttonHideOptions, "buttonHideOptions");
            buttonHideOptions.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            buttonHideOptions.IsSelectable = true;
            buttonHideOptions.Name = "buttonHideOptions";
            buttonHideOptions.UseVisualStyleBackColor = false;
            buttonHideOptions.Click += new System.EventHandler(buttonHideOptions_Click);
            // 
            // buttonOpenClose
            // 
            componentResourceManager.ApplyResources(buttonOpenClose, "buttonOpenClose");
            buttonOpenClose.IsSelectable = true;
            buttonOpenClose.Name = "buttonOpenClose";
            buttonOpenClose.Click += new System.EventHandler(buttonOpenClose_Click);
            // 
            // buttonStopSearch
            // 
            componentResourceManager.ApplyResources(buttonStopSearch, "buttonStopSearch");
            buttonStopSearch.IsSelectable = true;
            buttonStopSearch.Name = "buttonStopSearch";
            buttonStopSearch.Click += new System.EventHandler(buttonStopSearch_Click);
            // 
            // checkBoxByDate
            // 
            componentResourceManager.ApplyResources(checkBoxByDate, "checkBoxByDate");
            checkBoxByDate.Name = "checkBoxByDate";
            checkBoxByDate.BackColor = Color.White;
            checkBoxByDate.CheckedChanged += new System.EventHandler(checkBoxByDate_CheckedChanged);
            // 
            // checkBoxByRef
            // 
            componentResourceManager.ApplyResources(checkBoxByRef, "checkBoxByRef");
            checkBoxByRef.Name = "checkBoxByRef";
            checkBoxByRef.BackColor = Color.White;
            checkBoxByRef.CheckedChanged += new System.EventHandler(checkBoxByRef_CheckedChanged);
            // 
            // checkBoxMatchCase
            // 
            componentResourceManager.ApplyResources(checkBoxMatchCase, "checkBoxMatchCase");
            checkBoxMatchCase.Name = "checkBoxMatchCase";
            checkBoxMatchCase.BackColor = Color.White;
            // 
            // checkBoxNotUsedExist
            // 
            checkBoxNotUsedExist.Checked = true;
            checkBoxNotUsedExist.CheckState = CheckState.Checked;
            componentResourceManager.ApplyResources(checkBoxNotUsedExist, "checkBoxNotUsedExist");
            checkBoxNotUsedExist.Name = "checkBoxNotUsedExist";
            checkBoxNotUsedExist.BackColor = Color.White;
            checkBoxNotUsedExist.CheckedChanged += new System.EventHandler(checkBoxNotUsedExist_CheckedChanged);
            // 
            // checkBoxRestriction
            // 
            componentResourceManager.ApplyResources(checkBoxRestriction, "checkBoxRestriction");
            checkBoxRestriction.Name = "checkBoxRestriction";
            checkBoxRestriction.BackColor = Color.White;
            checkBoxRestriction.CheckedChanged += new System.EventHandler(checkBoxRestriction_CheckedChanged);
            // 
            // checkBoxStringFiltering
            // 
            componentResourceManager.ApplyResources(checkBoxStringFiltering, "checkBoxStringFiltering");
            checkBoxStringFiltering.Name = "checkBoxStringFiltering";
            checkBoxStringFiltering.BackColor = Color.White;
            checkBoxStringFiltering.CheckedChanged += new System.EventHandler(checkBoxStringFiltering_CheckedChanged);
            // 
            // checkBoxUsedExist
            // 
            checkBoxUsedExist.Checked = true;
            checkBoxUsedExist.CheckState = CheckState.Checked;
            componentResourceManager.ApplyResources(checkBoxUsedExist, "checkBoxUsedExist");
            checkBoxUsedExist.Name = "checkBoxUsedExist";
            checkBoxUsedExist.BackColor = Color.White;
            checkBoxUsedExist.CheckedChanged += new System.EventHandler(checkBoxUsedExist_CheckedChanged);
            // 
            // checkBoxUsedNotExist
            // 
            componentResourceManager.ApplyResources(checkBoxUsedNotExist, "checkBoxUsedNotExist");
            checkBoxUsedNotExist.Name = "checkBoxUsedNotExist";
            checkBoxUsedNotExist.BackColor = Color.White;
            checkBoxUsedNotExist.CheckedChanged += new System.EventHandler(checkBoxUsedNotExist_CheckedChanged);
            // 
            // checkBoxUseWildcard
            // 
            checkBoxUseWildcard.Checked = true;
            checkBoxUseWildcard.CheckState = CheckState.Checked;
            componentResourceManager.ApplyResources(checkBoxUseWildcard, "checkBoxUseWildcard");
            checkBoxUseWildcard.Name = "checkBoxUseWildcard";
            checkBoxUseWildcard.BackColor = Color.White;
            // 
            // checkBoxWholeWordOnly
            // 
            componentResourceManager.ApplyResources(checkBoxWholeWordOnly, "checkBoxWholeWordOnly");
            checkBoxWholeWordOnly.Name = "checkBoxWholeWordOnly";
            checkBoxWholeWordOnly.BackColor = Color.White;
            // 
            // comboBoxDate
            // 
            comboBoxDate.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            componentResourceManager.ApplyResources(comboBoxDate, "comboBoxDate");
            comboBoxDate.Name = "comboBoxDate";
            comboBoxDate.Properties.AutoComplete = false;
            comboBoxDate.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
            // 
            // comboBoxFindObjectNamePattern
            // 
            comboBoxFindObjectNamePattern.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            componentResourceManager.ApplyResources(comboBoxFindObjectNamePattern, "comboBoxFindObjectNamePattern");
            comboBoxFindObjectNamePattern.Name = "comboBoxFindObjectNamePattern";
            comboBoxFindObjectNamePattern.Properties.AutoComplete = false;
            comboBoxFindObjectNamePattern.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
            // 
            // comboBoxHmiType
            // 
            comboBoxHmiType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            componentResourceManager.ApplyResources(comboBoxHmiType, "comboBoxHmiType");
            comboBoxHmiType.Name = "comboBoxHmiType";
            comboBoxHmiType.Properties.AutoComplete = false;
            comboBoxHmiType.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
            // 
            // comboBoxNotUsedBy
            // 
            comboBoxNotUsedBy.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            componentResourceManager.ApplyResources(comboBoxNotUsedBy, "comboBoxNotUsedBy");
            comboBoxNotUsedBy.Name = "comboBoxNotUsedBy";
            comboBoxNotUsedBy.Properties.AutoComplete = false;
            comboBoxNotUsedBy.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
            // 
            // comboBoxUsedBy
            // 
            comboBoxUsedBy.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            componentResourceManager.ApplyResources(comboBoxUsedBy, "comboBoxUsedBy");
            comboBoxUsedBy.Name = "comboBoxUsedBy";
            comboBoxUsedBy.Properties.AutoComplete = false;
            comboBoxUsedBy.Properties.Buttons.Add(new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown));
            // 
            // dateTimePickerFromDate
            // 
            componentResourceManager.ApplyResources(dateTimePickerFromDate, "dateTimePickerFromDate");
            dateTimePickerFromDate.Font = Siemens.Welrator.Hmi.Utah.Common.UI.Theme.FontMetrics.DefaultFont;
            dateTimePickerFromDate.Name = "dateTimePickerFromDate";
            // 
            // dateTimePickerToDate
            // 
            componentResourceManager.ApplyResources(dateTimePickerToDate, "dateTimePickerToDate");
            dateTimePickerToDate.Font = Siemens.Welrator.Hmi.Utah.Common.UI.Theme.FontMetrics.DefaultFont;
            dateTimePickerToDate.Name = "dateTimePickerToDate";
            // 
            // folderPathUITypeControl
            // 
            folderPathUITypeControl.BackColor = Color.FromArgb(234, 234, 234);
            folderPathUITypeControl.BorderStyleFlat = BorderStyle.None;
            componentResourceManager.ApplyResources(folderPathUITypeControl, "folderPathUITypeControl");
            folderPathUITypeControl.Name = "folderPathUITypeControl";
            // 
            // labelFindObjectNamePattern
            // 
            componentResourceManager.ApplyResources(labelFindObjectNamePattern, "label3");
            labelFindObjectNamePattern.Image = null;
            labelFindObjectNamePattern.ImageAlign = ContentAlignment.MiddleCenter;
            labelFindObjectNamePattern.ImageIndex = 0;
            labelFindObjectNamePattern.Name = "label3";
            labelFindObjectNamePattern.TabStop = false;
            labelFindObjectNamePattern.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelRestrictionName
            // 
            componentResourceManager.ApplyResources(labelRestrictionName, "label4");
            labelRestrictionName.Image = null;
            labelRestrictionName.ImageAlign = ContentAlignment.MiddleCenter;
            labelRestrictionName.ImageIndex = 0;
            labelRestrictionName.Name = "label4";
            labelRestrictionName.TabStop = false;
            labelRestrictionName.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelRestrictionFolder
            // 
            componentResourceManager.ApplyResources(labelRestrictionFolder, "label2");
            labelRestrictionFolder.Image = null;
            labelRestrictionFolder.ImageAlign = ContentAlignment.MiddleCenter;
            labelRestrictionFolder.ImageIndex = 0;
            labelRestrictionFolder.Name = "label2";
            labelRestrictionFolder.TabStop = false;
            labelRestrictionFolder.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labelMonthsBeforeToday
            // 
            componentResourceManager.ApplyResources(labelMonthsBeforeToday, "label7");
            labelMonthsBeforeToday.Image = null;
            labelMonthsBeforeToday.ImageAlign = ContentAlignment.MiddleCenter;
            labelMonthsBeforeToday.ImageIndex = 0;
            labelMonthsBeforeToday.Name = "label7";
            labelMonthsBeforeToday.TabStop = false;
            labelMonthsBeforeToday.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelDaysBeforeToday
            // 
            componentResourceManager.ApplyResources(labelDaysBeforeToday, "label5");
            labelDaysBeforeToday.Image = null;
            labelDaysBeforeToday.ImageAlign = ContentAlignment.MiddleCenter;
            labelDaysBeforeToday.ImageIndex = 0;
            labelDaysBeforeToday.Name = "label5";
            labelDaysBeforeToday.TabStop = false;
            labelDaysBeforeToday.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelFromDate
            // 
            componentResourceManager.ApplyResources(labelFromDate, "label6");
            labelFromDate.Image = null;
            labelFromDate.ImageAlign = ContentAlignment.MiddleCenter;
            labelFromDate.ImageIndex = 0;
            labelFromDate.Name = "label6";
            labelFromDate.TabStop = false;
            labelFromDate.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // numericUpDownDay
            // 
            numericUpDownDay.BorderStyle = BorderStyle.FixedSingle;
            numericUpDownDay.DoNotCheckConstraints = false;
            componentResourceManager.ApplyResources(numericUpDownDay, "numericUpDownDay");
            numericUpDownDay.InterceptArrowKeys = true;
            numericUpDownDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownDay.Name = "numericUpDownDay";
            numericUpDownDay.TextAlign = HorizontalAlignment.Left;
            numericUpDownDay.UpDownAlign = LeftRightAlignment.Right;
            numericUpDownDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownMonth
            // 
            numericUpDownMonth.BorderStyle = BorderStyle.FixedSingle;
            numericUpDownMonth.DoNotCheckConstraints = false;
            numericUpDownMonth.InterceptArrowKeys = true;
            componentResourceManager.ApplyResources(numericUpDownMonth, "numericUpDownMonth");
            numericUpDownMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownMonth.Name = "numericUpDownMonth";
            numericUpDownMonth.TextAlign = HorizontalAlignment.Left;
            numericUpDownMonth.UpDownAlign = LeftRightAlignment.Right;
            numericUpDownMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // radioButtonBetweenDates
            // 
            componentResourceManager.ApplyResources(radioButtonBetweenDates, "radioButtonBetweenDates");
            radioButtonBetweenDates.Name = "radioButtonBetweenDates";
            radioButtonBetweenDates.CheckedChanged += new System.EventHandler(radioButtonBetweenDates_CheckedChanged);
            // 
            // radioButtonDay
            // 
            componentResourceManager.ApplyResources(radioButtonDay, "radioButtonDay");
            radioButtonDay.Name = "radioButtonDay";
            radioButtonDay.CheckedChanged += new System.EventHandler(radioButtonDay_CheckedChanged);
            // 
            // radioButtonMonth
            // 
            radioButtonMonth.Checked = true;
            componentResourceManager.ApplyResources(radioButtonMonth, "radioButtonMonth");
            radioButtonMonth.Name = "radioButtonMonth";
            radioButtonMonth.TabStop = true;
            radioButtonMonth.CheckedChanged += new System.EventHandler(radioButtonMonth_CheckedChanged);
            // 
            // linkLabelOpenAdvancedOptions
            // 
            componentResourceManager.ApplyResources(linkLabelOpenAdvancedOptions, "linkLabelOpenAdvancedOptions");
            linkLabelOpenAdvancedOptions.Name = "linkLabelOpenAdvancedOptions";
            linkLabelOpenAdvancedOptions.TabStop = true;
            linkLabelOpenAdvancedOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabelOpenAdvancedOptions_LinkClicked);
            // 
            // recordsPerPage
            // 
            recordsPerPage.FormattingEnabled = true;
            componentResourceManager.ApplyResources(recordsPerPage, "recordsPerPage");
            recordsPerPage.Name = "recordsPerPage";
            recordsPerPage.SelectedIndexChanged += new System.EventHandler(recordsPerPage_SelectedIndexChanged);
            // 
            // linkLabelFirstPage
            // 
            componentResourceManager.ApplyResources(linkLabelFirstPage, "linkLabelFirstPage");
            linkLabelFirstPage.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabelFirstPage.LinkColor = Color.Blue;
            linkLabelFirstPage.Name = "linkLabelFirstPage";
            linkLabelFirstPage.TabStop = true;
            linkLabelFirstPage.MouseClick += new System.Windows.Forms.MouseEventHandler(linkLabelFirstPage_MouseClick);
            // 
            // linkLabelLastPage
            // 
            componentResourceManager.ApplyResources(linkLabelLastPage, "linkLabelLastPage");
            linkLabelLastPage.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabelLastPage.Name = "linkLabelLastPage";
            linkLabelLastPage.TabStop = true;
            linkLabelLastPage.MouseDown += new System.Windows.Forms.MouseEventHandler(linkLabelLastPage_MouseClick);
            // 
            // linkLabelPreviousPage
            // 
            componentResourceManager.ApplyResources(linkLabelPreviousPage, "linkLabelPreviousPage");
            linkLabelPreviousPage.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabelPreviousPage.Name = "linkLabelPreviousPage";
            linkLabelPreviousPage.TabStop = true;
            linkLabelPreviousPage.MouseClick += new System.Windows.Forms.MouseEventHandler(linkLabelPreviousPage_MouseClick);
            // 
            // linkLabelNextPage
            // 
            componentResourceManager.ApplyResources(linkLabelNextPage, "linkLabelNextPage");
            linkLabelNextPage.LinkBehavior = LinkBehavior.NeverUnderline;
            linkLabelNextPage.Name = "linkLabelNextPage";
            linkLabelNextPage.TabStop = true;
            linkLabelNextPage.MouseClick += new System.Windows.Forms.MouseEventHandler(linkLabelNextPage_MouseClick);
            // 
            // pageNumber
            // 
            componentResourceManager.ApplyResources(pageNumber, "pageNumber");
            pageNumber.Image = null;
            pageNumber.ImageAlign = ContentAlignment.MiddleCenter;
            pageNumber.ImageIndex = 0;
            pageNumber.Name = "pageNumber";
            pageNumber.TabStop = false;
            pageNumber.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ObjectFindOption
            // 
            componentResourceManager.ApplyResources(this, "$this");
            Controls.Add(linkLabelLastPage);
            Controls.Add(linkLabelFirstPage);
            Controls.Add(linkLabelNextPage);
            Controls.Add(linkLabelPreviousPage);
            Controls.Add(recordsPerPage);
            Controls.Add(pageNumber);
            Controls.Add(checkBoxUseWildcard);
            Controls.Add(checkBoxMatchCase);
            Controls.Add(checkBoxWholeWordOnly);
            Controls.Add(comboBoxUsedBy);
            Controls.Add(comboBoxNotUsedBy);
            Controls.Add(comboBoxDate);
            Controls.Add(buttonStopSearch);
            Controls.Add(dateTimePickerToDate);
            Controls.Add(dateTimePickerFromDate);
            Controls.Add(comboBoxHmiType);
            Controls.Add(numericUpDownDay);
            Controls.Add(numericUpDownMonth);
            Controls.Add(folderPathUITypeControl);
            Controls.Add(checkBoxNotUsedExist);
            Controls.Add(checkBoxUsedExist);
            Controls.Add(checkBoxUsedNotExist);
            Controls.Add(linkLabelOpenAdvancedOptions);
            Controls.Add(buttonHideOptions);
            Controls.Add(checkBoxByRef);
            Controls.Add(labelMonthsBeforeToday);
            Controls.Add(radioButtonMonth);
            Controls.Add(radioButtonDay);
            Controls.Add(radioButtonBetweenDates);
            Controls.Add(labelFromDate);
            Controls.Add(labelDaysBeforeToday);
            Controls.Add(checkBoxRestriction);
            Controls.Add(labelRestrictionFolder);
            Controls.Add(labelRestrictionName);
            Controls.Add(checkBoxByDate);
            Controls.Add(buttonOpenClose);
            Controls.Add(buttonFindNow);
            Controls.Add(checkBoxStringFiltering);
            Controls.Add(labelFindObjectNamePattern);
            Controls.Add(comboBoxFindObjectNamePattern);
            Name = "ObjectFindOption";
            VisibleChanged += new System.EventHandler(ObjectFindOption_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)comboBoxDate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxFindObjectNamePattern.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxHmiType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxNotUsedBy.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)comboBoxUsedBy.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownDay).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownMonth).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        /// <summary>
        /// Entry of the page-size combo box: DisplayName is shown, and Value is the page size read
        /// back through a cast of SelectedItem.
        /// </summary>
        private class RecordsPerPageItem
        {
            public string DisplayName { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// Gives PerformSearch a delegate type, because BeginInvoke on the host's synchronizing
        /// object takes a Delegate.
        /// </summary>
        private delegate void PerformSearchHandler();

    }
}
