/*
 * Provides string find and replace inside whichever editor view is active, an object-find output
 * frame listing cross-references, and a wizard that rewires the tags used by the selected objects.
 * Selection changes flow through OnSelectionChanged into SelectView, which binds findReplaceBase
 * to the active view's control. Find and replace commands then go through HandleSearchDown or
 * Replace, which call CheckForData and GetDataFromView to load a window of objects (startIndex to
 * endIndex out of total). SearchDown or SearchDownPartCell then walk that window object by object
 * and property by property, matching text with the static FindStringPosition overloads. All of
 * this shares currentPosition, searchStartPosition, hitEnd and the dataChanged and reset flags, so
 * every path that changes the view or the search text calls ResetFlagsForSearchAround.
 * DoCreateResources, DoHookEvents and DoPreDetach create, wire and release the menus, toolbar
 * combo, output frame and event subscriptions in matching pairs.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.Scheduler;
using Siemens.Welrator.Hmi.Utah.Scripting;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Siemens.Welrator.Hmi.Utah.Text;
using IHmiObject = Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject;
using TypeResolver = Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolver;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    /// <summary>
    /// A single snap-in instance holds the whole find or replace session as fields, so the
    /// position, window and flag fields below are read and written by nearly every method. They
    /// must be kept consistent when a method is added or changed.
    /// </summary>
    [UtahSnapIn]
    [UtahLocal]
    public class FindReplaceSnapIn : SnapInBase
    {
        internal const int MAX_STRING_LENGTH = 256;
        private IToolBarResource toolbarRes;

        private IGlobalFocusService globalFocusService;
        private IGlobalSelectionService globalSelectionService;
        private IMenuItemResource stringFindMenuItem;
        internal IMenuItemResource stringReplaceMenuItem;
        private IMenuItemResource searchDownButtonItem;
        private IMenuItemResource searchInProjectItem;
        private IMenuItemResource rewireItem;

        private ObjectFindViewWithLabel objectFindViewWithLabel = null;

        private StringFindReplace stringFindReplaceDialog = null;

        /// <summary>
        /// Search cursor as (object index, property index, string position). The object index is
        /// absolute over the whole view, not relative to searchObjectArray, which is why readers
        /// subtract startIndex before indexing the array.
        /// </summary>
        internal SearchPosition currentPosition;
        /// <summary>
        /// Current window of searched objects. Element i stands for absolute object i + startIndex;
        /// grid and general editors fill it page by page, the other editors all at once.
        /// </summary>
        private object[] searchObjectArray;
        /// <summary>
        /// Property names, key values and column identifiers are parallel arrays indexed by
        /// property index; general editors refill the first two per object type through
        /// GetPropertyNameKeyValues.
        /// </summary>
        private String[] searchPropertyNamesArray;
        private object[] searchKeyValuesArray;
        private String[] searchColumnIDsArray;
        /// <summary>
        /// Set when the user agrees to continue from the beginning. While it is set, CheckForData
        /// keeps currentPosition, and GetDataFromView then restarts at object 0, property -1 and
        /// clears the flag.
        /// </summary>
        internal bool needResetCurrentPosition = false;
        /// <summary>
        /// True until GetDataFromView takes its next snapshot into searchStartPosition;
        /// ResetFlagsForSearchAround sets it again, so each fresh search records its own start.
        /// </summary>
        internal bool needResetSearchStartPosition = true;
        /// <summary>
        /// Where the current search began. After a wrap (hitEnd &gt; 0), reaching it again ends the
        /// search with a "reached the starting point" or "not found" message.
        /// </summary>
        private SearchPosition searchStartPosition;
        /// <summary>
        /// Text of the property being examined. SearchProperty's plain handle branch reads it, so
        /// callers set it through GetSearchString before calling.
        /// </summary>
        private String currentSearchString = string.Empty;
        /// <summary>
        /// Number of wraps past the end in this search: 1 means one wrap, and any value above 1
        /// stops the search at once in the wrap checks.
        /// </summary>
        internal int hitEnd;
        /// <summary>
        /// Set by Replace and RecordSearchString around their work so that the combo and data
        /// change events they cause do not clear the wrap state through ResetFlagsForSearchAround.
        /// </summary>
        internal bool doNotResetFlagsForSearchAround = false;
        /// <summary>
        /// Forces CheckForData to reload the window from the view; only GetDataFromView clears it.
        /// </summary>
        private bool dataChanged = true;
        /// <summary>
        /// Keeps the DataChanged subscription to one per bound editor; SelectView and UnHookEvents
        /// clear it when they unsubscribe.
        /// </summary>
        private bool attachedToDataChangeEvent;
        /// <summary>
        /// Cache from object type to property names (and, in the next field, key values) for
        /// general editors, so each type is queried only once per view; SelectView clears both.
        /// </summary>
        private Hashtable typeToPropertyNames;
        private Hashtable typeToKeyValues;
        /// <summary>
        /// Length of the last match or of the editor's selection. ReplacePartCell uses it to locate
        /// the selected occurrence, and ReplaceAll stops looping once a search leaves it at 0.
        /// </summary>
        private int selectTextLen;
        /// <summary>
        /// Absolute indices of the first and last object in searchObjectArray, and the number of
        /// objects in the whole view; a further page exists while endIndex &lt; total - 1.
        /// </summary>
        internal int startIndex;
        internal int endIndex;
        internal int total;
        /// <summary>
        /// True only inside ReplaceAll. It suppresses the wrap question, the "not found" message,
        /// per-cell undo transactions and replace-button updates, and makes grid editors queue
        /// replacements in listToReplaceString.
        /// </summary>
        private bool inReplaceAll;

        internal string stringInCombo = string.Empty;
        /// <summary>
        /// Histories of entered find and replace strings; RecordSearchString appends new or reused
        /// find strings at the end while the combo shows the latest at the top.
        /// </summary>
        internal ArrayList findTextList = new ArrayList();
        internal ArrayList replaceTextList = new ArrayList();
        /// <summary>
        /// Text matched by the last HandleSearchDown; cleared at the start of each search and when
        /// a replace finds no valid position.
        /// </summary>
        internal String captured = string.Empty;
        /// <summary>
        /// ReplaceInfo entries queued for grid editors during ReplaceAll; sent to the grid in
        /// batches of 50 and at the end, then cleared by DoReplaceList.
        /// </summary>
        internal System.Collections.ArrayList listToReplaceString = new System.Collections.ArrayList();
        internal StringSearchOption stringSearchOption = new StringSearchOption(false, false, true, false);
        /// <summary>
        /// Maps each object to the property names ReplaceAll has already replaced, so a cell whose
        /// new text still contains the pattern is not replaced again when the search lands on it a
        /// second time.
        /// </summary>
        internal Hashtable objectToPropertyNamesBeenReplaced = new Hashtable();

        /// <summary>
        /// Name under which the combo is added to the toolbar and later removed in DoPreDetach.
        /// </summary>
        private const string toolComboName = "FindReplace";

        internal RepositoryItemComboBoxX comboBox;
        internal ControlEditItem comboBoxEditItem;

        /// <summary>
        /// Hits since the last reset; when the search comes back to its start, 0 selects the "not
        /// found" message and any other value the "reached the starting point" message.
        /// </summary>
        private int numberOfStringFound = 0;
        private IDockableFrame findOutputFrame = null;
        /// <summary>
        /// Guards DoFindObjectsHookEvents against subscribing twice and tells UnHookEvents whether
        /// the object events need removing.
        /// </summary>
        internal bool objectEventsHooked = false;

        private string rewireProgressFrameText = string.Empty;
        private string internalNameProgressBar = "RewireProgressBar";

        /// <summary>
        /// Minimum size of the rewire wizard and its size when no saved size exists.
        /// </summary>
        private System.Drawing.Size DEFAULT_SIZE = new System.Drawing.Size(900, 400);

        /// <summary>
        /// English defaults that InitStrings, called from the constructor, overwrites with
        /// localized resource text.
        /// </summary>
        private String strFindSelectedObj = "Getting selected objects";
        private String strFindChildrenObj = "Getting children objects";
        private String strDisplayResult = "Displaying results";
        private String strFindForwardReference = "Finding out tags that are used by the selected object(s)";

        /// <summary>
        /// Active view being searched. SelectView may replace it with an inner view returned by the
        /// control's GetViewObject method.
        /// </summary>
        internal IView currentView;

        /// <summary>
        /// Undo host of the current view. Replace needs it: without it ReplaceWholeCell and
        /// ReplacePartCell change nothing and SelectView disables the replace menu.
        /// </summary>
        internal Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost currentViewTransactionHost;
        /// <summary>
        /// The editor control cast to the find interface. GetDataFromView casts it on demand to the
        /// four narrower interfaces and stores the first that matches.
        /// </summary>
        internal IFindReplaceBase findReplaceBase;
        internal IFindReplaceRegular findReplaceRegular;
        internal IFindReplaceRegularExtended findReplaceRegularExtended;
        internal IFindReplaceGrid findReplaceGrid;
        internal IFindReplaceGeneral findReplaceGeneral;

        //Here is all the strings
        private string strFindOutputFrameCaption = "Find in project";
        //appears as message of yes/no message
        private string strReachEndQuestion = "Search has reach the end of the view. Would you like to search from the beginning?";
        private string strNoTextFound = "The specified text was not found.";
        private string strReachStart = "Find reached the starting point of the search.";
        private string strSearchComplete = string.Empty;
        private string strFind = "Find";
        private string strReplace = "Replace";
        private string strReplaceAll = "Replace All";
        private string strRewire = "Rewire";
        private string strRewireWizard = "Wizard for Rewiring";

        /// <summary>
        /// These exist only during a Rewire run; they are created in Rewire and disposed when its
        /// dialog closes or in DoPreDetach.
        /// </summary>
        internal WizardDialog rewireWizard;
        internal IWizardDialog wizardDialog;
        internal RewireViewWithLabel rewireViewWithLabel;
        internal PreviewGridView previewGridView;
        private IProgressDialogService progressService;

        protected IEventManager eventManager;

        public FindReplaceSnapIn()
        {
            Init();
        }

        /// <summary>
        /// Starts the cursor at object 0, property 0, string position 0, creates the per-type
        /// caches and loads localized strings; the constructor runs it before any resources exist.
        /// </summary>
        internal void
        Init()
        {
            currentPosition = new SearchPosition(0, 0, 0);
            selectTextLen = 0;
            typeToPropertyNames = new Hashtable();
            typeToKeyValues = new Hashtable();
            InitStrings();
        }

        /// <summary>
        /// Also runs on culture change, so besides refreshing the fields it retitles a live rewire
        /// wizard and the output frame if they exist.
        /// </summary>
        private void InitStrings()
        {
            strReachEndQuestion = GetMultiLanguageString("strReachEndQuestion");
            strNoTextFound = GetMultiLanguageString("strNoTextFound");
            strReachStart = GetMultiLanguageString("strReachStart");
            strSearchComplete = GetMultiLanguageString("strSearchComplete");
            strReplace = GetMultiLanguageString("Replace");
            strFind = GetMultiLanguageString("Find");
            strReplaceAll = GetMultiLanguageString("ReplaceAll");
            strRewire = GetMultiLanguageString("strRewire");
            strRewireWizard = GetMultiLanguageString("strRewireWizard");
            rewireProgressFrameText = GetMultiLanguageString("rewireProgressFrameText");
            strFindSelectedObj = GetMultiLanguageString("strFindSelectedObj");
            strFindChildrenObj = GetMultiLanguageString("strFindChildrenObj");
            strFindForwardReference = GetMultiLanguageString("strFindForwardReference");
            strDisplayResult = GetMultiLanguageString("strDisplayResult");
            strFindOutputFrameCaption = GetMultiLanguageString("FindOutputFrame.Caption");

            if (wizardDialog != null)
            {
                wizardDialog.Title = strRewireWizard;
            }

            if (findOutputFrame != null)
            {
                findOutputFrame.Text = strFindOutputFrameCaption;
            }
        }

        /// <summary>
        /// Looks the resource identifier up in resources scoped to this type and returns its text
        /// for the current culture.
        /// </summary>
        private string
        GetMultiLanguageString(
            string resID
        )
        {
            MultiLanguageString mlStr = new MultiLanguageString(resID, typeof(FindReplaceSnapIn));
            if (mlStr != null)
            {
                return mlStr.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Creates the output view only once and installs it in findOutputFrame, which callers must
        /// have checked for null. The UserVisibleChanged handler is attached in the same step, so
        /// it is attached exactly once per view.
        /// </summary>
        protected ObjectFindViewWithLabel
        CreateOnDemandObjectFindView()
        {
            if (objectFindViewWithLabel == null)
            {
                objectFindViewWithLabel = new ObjectFindViewWithLabel(Context, this, SearchOption.Simple);

                findOutputFrame.Text = GetMultiLanguageString("FindOutputFrame.Caption");
                findOutputFrame.Floating = true;
                findOutputFrame.SetView(objectFindViewWithLabel);
                findOutputFrame.UserVisibleChanged += OnFindOutputUserVisibleChanged;
            }
            return objectFindViewWithLabel;
        }

        /// <summary>
        /// When the frame is restored already visible after attach, its view must exist before the
        /// user sees the frame.
        /// </summary>
        protected override void
        DoPostAttach()
        {
            if (findOutputFrame != null && findOutputFrame.Visible)
            {
                CreateOnDemandObjectFindView();
            }
        }

        /// <summary>
        /// Releases everything only when canCloseQuery is false; a query pass leaves all state
        /// untouched and just defers to the base class.
        /// </summary>
        protected override PreDetachResult
        DoPreDetach(bool canCloseQuery)
        {
            if (!canCloseQuery)
            {
                // Handlers are removed first so no event reaches the views and frames disposed
                // below.
                UnHookEvents();
                // clean up find output frame along with view inside
                if (findOutputFrame != null)
                {
                    findOutputFrame.UserVisibleChanged -= OnFindOutputUserVisibleChanged;
                    if (objectFindViewWithLabel != null)
                    {

                        // The split position is saved before the view is disposed, because it is
                        // read from that view.
                        ICustomizationService custSrv = Context.GetService(
                            typeof(ICustomizationService)) as ICustomizationService;

                        if (custSrv != null)
                        {
                            custSrv.SaveSetting(CustomizationTypes.User, "ObjectFindViewSplitPosition",
                               objectFindViewWithLabel.objectFindView.SplitPosition);
                        }

                        objectFindViewWithLabel.Dispose();
                        objectFindViewWithLabel = null;
                    }
                    findOutputFrame.Release();
                    findOutputFrame = null;
                }

                if (rewireWizard != null)
                {
                    rewireWizard.Dispose();
                    rewireWizard = null;
                }
                if (rewireViewWithLabel != null)
                {
                    rewireViewWithLabel.Dispose();
                    rewireViewWithLabel = null;
                }

                if (stringFindReplaceDialog != null)
                {
                    stringFindReplaceDialog.Dispose();
                    stringFindReplaceDialog = null;
                }

                if (toolbarRes != null)
                {
                    // The combo is removed from the toolbar by name before it is disposed and
                    // before the toolbar resource itself is released.
                    if (comboBox != null)
                    {
                        toolbarRes.RemoveControl(toolComboName);
                        comboBox.Dispose();
                        comboBox = null;
                    }
                    toolbarRes.Release();
                    toolbarRes = null;
                }
                if (comboBoxEditItem != null)
                {
                    comboBoxEditItem.Release();
                    comboBoxEditItem = null;
                }

                if (stringFindMenuItem != null)
                {
                    stringFindMenuItem.Release();
                    stringFindMenuItem = null;
                }

                if (stringReplaceMenuItem != null)
                {
                    stringReplaceMenuItem.Release();
                    stringReplaceMenuItem = null;
                }
                if (searchDownButtonItem != null)
                {
                    searchDownButtonItem.Release();
                    searchDownButtonItem = null;
                }

                if (searchInProjectItem != null)
                {
                    searchInProjectItem.Release();
                    searchInProjectItem = null;
                }
                if (rewireItem != null)
                {
                    rewireItem.Release();
                    rewireItem = null;
                }

                // Releases every remaining resource registered for this type, after the individual
                // items above have been released.
                IResourceSet resSet = ResourceManager.GetResourceSet(GetType()) as IResourceSet;

                if (resSet != null)
                {
                    resSet.ReleaseAll();
                }

                // Dropping these references and clearing the lists lets the views, editors and
                // cached data go once the snap-in detaches.
                currentView = null;
                currentViewTransactionHost = null;
                eventManager = null;
                findReplaceBase = null;
                findReplaceGeneral = null;
                findReplaceGrid = null;
                findReplaceRegular = null;
                findReplaceRegularExtended = null;
                globalFocusService = null;
                globalSelectionService = null;
                wizardDialog = null;
                if (listToReplaceString != null) { listToReplaceString.Clear(); }
                progressService = null;
                if (replaceTextList != null)
                {
                    replaceTextList.Clear();
                    replaceTextList = null;
                }
                searchColumnIDsArray = null;
                searchKeyValuesArray = null;
                searchObjectArray = null;
                searchPropertyNamesArray = null;
                if (typeToPropertyNames != null)
                {
                    typeToPropertyNames.Clear();
                    typeToPropertyNames = null;
                }
                if (typeToKeyValues != null)
                {
                    typeToKeyValues.Clear();
                    typeToKeyValues = null;
                }
            }
            return base.DoPreDetach(canCloseQuery);
        }

        protected override void
        DoDetach()
        {
            base.DoDetach();
        }

        /// <summary>
        /// Registers this snap-in's resources first, because the menu items, toolbar and frame
        /// below are looked up from that registration.
        /// </summary>
        protected override void
        DoCreateResources()
        {
            ResourceManager.CreateResource(Context, this);

            stringFindMenuItem = ResourceManager.GetResource(
                "FindAndReplace.Find", GetType()) as IMenuItemResource;

            stringReplaceMenuItem = ResourceManager.GetResource(
                "FindAndReplace.Replace", GetType()) as IMenuItemResource;

            searchDownButtonItem = ResourceManager.GetResource(
                "SearchDown", GetType()) as IMenuItemResource;
            searchInProjectItem = ResourceManager.GetResource(
                "FindAndReplace.SimpleObjectFind", GetType()) as IMenuItemResource;
            // Find-in-project and Rewire start enabled; the string find items are switched off
            // below until a view with find support becomes active.
            if (searchInProjectItem != null)
            {
                searchInProjectItem.Enabled = true;
            }
            rewireItem = ResourceManager.GetResource(
                "Rewire", GetType()) as IMenuItemResource;
            if (rewireItem != null)
            {
                rewireItem.Enabled = true;
            }
            toolbarRes = ResourceManager.GetResource("StringFindReplaceToolbar", GetType()) 
                as IToolBarResource;

            comboBox = new RepositoryItemComboBoxX();
            comboBox.Width = 120;
            comboBox.CaseSensitiveSearch = true;

            if (toolbarRes != null)
            {
                // The combo is attached to the toolbar; comboBoxEditItem is the toolbar host that
                // later carries EditValue and the validation events.
                comboBoxEditItem = toolbarRes.AddControl(comboBox, toolComboName, GetType(), 419) as ControlEditItem;
            }

            // Nothing can be searched until SelectView binds an editor, so all string find
            // controls start hidden and disabled.
            StringFindToolbarButtons(false);

            // Reuses a frame already known to the resource manager, otherwise creates it from its
            // layout file, and only then builds the output view inside it.
            findOutputFrame = ResourceManager.GetResource("FindOutputFrame", GetType()) as IDockableFrame;
            if (findOutputFrame == null)
            {
                findOutputFrame = ResourceManager.CreateResource(
                    "FindOutputFrame",
                    ResourceType.DockableFrame,
                    "FindOutputView.xml",
                    GetType()) as IDockableFrame;
            }
            if (findOutputFrame != null)
            {
                CreateOnDemandObjectFindView();
            }
        }

        /// <summary>
        /// Switches the toolbar, menu items and combo together. Search-down is enabled only when
        /// enabled is true and the combo holds text; for example an EditValue of "" leaves it
        /// disabled even with enabled true.
        /// </summary>
        private void
        StringFindToolbarButtons(
            bool enabled)
        {
            if (toolbarRes != null)
            {
                toolbarRes.VisibleState = enabled;
                toolbarRes.Enabled = enabled;
            }
            if (stringFindMenuItem != null)
            {
                stringFindMenuItem.Enabled = enabled;
            }

            if (stringReplaceMenuItem != null)
            {
                stringReplaceMenuItem.Enabled = enabled;
            }

            if (searchDownButtonItem != null)
            {
                if (enabled == true)
                {
                    searchDownButtonItem.Enabled = true;

                    if (comboBoxEditItem != null)
                    {
                        if (comboBoxEditItem.EditValue == null ||
                        (comboBoxEditItem.EditValue != null && comboBoxEditItem.EditValue.ToString().Length == 0))
                        {
                            searchDownButtonItem.Enabled = false;
                        }
                    }
                }
                else
                {
                    searchDownButtonItem.Enabled = false;
                }
            }

            if (comboBox != null)
            {
                comboBox.Enabled = enabled;
            }

            if (comboBoxEditItem != null)
            {
                comboBoxEditItem.Enabled = enabled;
            }
        }

        protected override void
        DoSetTypeResponsibility()
        {
            base.DoSetTypeResponsibility();

            // Registers this instance with the host as the one responsible for the resolved
            // find-replace type.
            SnapInHost.Add(
                UtahTypeResolver.Resolve(".FindReplace.FindReplaceSnapIn", null),
                this);
        }

        /// <summary>
        /// Dispatches menu, toolbar and context-menu commands by CommandID and returns true when
        /// one of them was handled; a null args returns false.
        /// </summary>
        protected override bool
        DoCommand(
            object sender,
            CommandArgs args)
        {
            bool commandHandled = false;

            if (args == null)
            {
                return commandHandled;
            }

            switch (args.CommandID)
            {
                case "FindAndReplace.GotoObject":
                    {
                        Siemens.Welrator.Hmi.Utah.Project.ObjectEditCommandArgs objectEditCommandArgs
                            = args as ObjectEditCommandArgs;

                        if (objectEditCommandArgs != null)
                        {
                            CrossRefGridView.EditHmiObject(objectEditCommandArgs.ObjectToEdit,
                                Context, null);
                        }
                        commandHandled = true;
                    }
                    break;

                // The toolbar search uses the combo text as a wildcard, case-insensitive,
                // non-whole-word search, then moves that text to the top of the history.
                case "SearchDown":
                    {
                        HandleSearchDown(stringInCombo, false, false, true);
                        RecordSearchString(stringInCombo);

                        commandHandled = true;
                    }
                    break;

                case "FindAndReplace.Find":
                    {
                        // The dialog is created lazily and again after the user has closed and
                        // disposed it.
                        if (stringFindReplaceDialog == null || stringFindReplaceDialog.IsDisposed)
                        {
                            stringFindReplaceDialog = new StringFindReplace(this.Context, this, SnapInHost);
                        }
                        stringFindReplaceDialog.ShowFindDialog();

                        commandHandled = true;
                    }
                    break;

                case "FindAndReplace.Replace":
                    {
                        if (stringFindReplaceDialog == null || stringFindReplaceDialog.IsDisposed)
                        {
                            stringFindReplaceDialog = new StringFindReplace(this.Context, this, SnapInHost);
                        }

                        stringFindReplaceDialog.ShowReplaceDialog();

                        commandHandled = true;
                    }
                    break;
                case "FindAndReplace.SimpleObjectFind":
                    {
                        ShowObjectFindView(null,
                            SearchOption.Simple);
                        commandHandled = true;
                    }
                    break;
                // Scripted object find: the first element of the argument array must be a
                // Hashtable of action names to values. Each action is replayed on the find options
                // before FindNow starts the search.
                case "FindAndReplace.ObjectFindStart":
                    {
                        ShowObjectFindView(null,
                            SearchOption.Simple);
                        ObjectFindOption option = objectFindViewWithLabel.objectFindView.objectFindOption;
                        Hashtable userActions = ((object[])args.Arguments)[0] as Hashtable;
                        foreach (string key in userActions.Keys)
                        {
                            option.ScriptUserAction(key, userActions[key]);
                        }
                        option.ScriptUserAction("FindNow", null);
                        commandHandled = true;
                    }
                    break;
                case "Rewire":
                    {
                        Rewire();
                        commandHandled = true;
                    }
                    break;
                // Enables Rewire only while at least one focused or selected object qualifies.
                case "Rewire.UpdateCommandUI":
                    {
                        IMenuItemResource menuItemResource = sender as IMenuItemResource;

                        if (menuItemResource != null)
                        {
                            menuItemResource.Enabled = AreFocusObjectsRewireable();
                        }
                        commandHandled = true;
                    }
                    break;
                case "DoCrossReference.UpdateCommandUI":
                    {
                        IMenuItemResource menuItemResource = sender as IMenuItemResource;
                        ArrayList functions = null;

                        // A non-null list means the active view is a job editor or function list,
                        // and its count decides the state; null falls back to the focused-object
                        // test.
                        functions = GetSelectedFunctions();

                        if (functions != null)
                        {
                            if (functions.Count == 0)
                            {
                                menuItemResource.Enabled = false;
                            }
                            else
                            {
                                menuItemResource.Enabled = true;
                            }
                        }
                        else
                        {
                            menuItemResource.Enabled = AreFocusObjectsCrossReferenceable();
                        }
                        commandHandled = true;
                    }
                    break;
                //here are the commands from the Object Find View's context menu
                //and they only can be context menu commands, not menu item commands
                case "menuExpandAll.CFF1A6FB-4A03-4118-A414-328A55C0A69E":
                    {
                        // Output view context-menu commands count as handled only when the view
                        // and its grid exist, so otherwise another handler may take them.
                        if (objectFindViewWithLabel != null &&
                            objectFindViewWithLabel.objectFindView != null &&
                            objectFindViewWithLabel.objectFindView.crossRefGridView != null)
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.ExpandAll();
                            commandHandled = true;
                        }
                    }
                    break;
                case "menuCollapseAll.CFF1A6FB-4A03-4118-A414-328A55C0A69E":
                    {
                        if (objectFindViewWithLabel != null &&
                            objectFindViewWithLabel.objectFindView != null &&
                            objectFindViewWithLabel.objectFindView.crossRefGridView != null)
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.CollapseAll();
                            commandHandled = true;
                        }
                    }
                    break;
                case "menuGotoUsage.CFF1A6FB-4A03-4118-A414-328A55C0A69E":
                    {
                        if (objectFindViewWithLabel != null &&
                            objectFindViewWithLabel.objectFindView != null &&
                            objectFindViewWithLabel.objectFindView.crossRefGridView != null)
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.GotoUsage();
                            commandHandled = true;
                        }
                    }
                    break;
                case "menuDelete.CFF1A6FB-4A03-4118-A414-328A55C0A69E":
                    {
                        if (objectFindViewWithLabel != null &&
                            objectFindViewWithLabel.objectFindView != null &&
                            objectFindViewWithLabel.objectFindView.crossRefGridView != null)
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.Delete();
                            commandHandled = true;
                        }
                    }
                    break;
                // The same commands for the grid inside the rewire wizard, handled only while the
                // wizard's view exists.
                case "menuExpandAll.1426304B-0375-4313-A4A0-41CAFE85E06F":
                    {
                        if (rewireViewWithLabel != null &&
                            rewireViewWithLabel.rewireView != null &&
                            rewireViewWithLabel.rewireView.CrossRefGridView != null)
                        {
                            rewireViewWithLabel.rewireView.CrossRefGridView.ExpandAll();
                            commandHandled = true;
                        }
                    }
                    break;
                case "menuCollapseAll.1426304B-0375-4313-A4A0-41CAFE85E06F":
                    {
                        if (rewireViewWithLabel != null &&
                            rewireViewWithLabel.rewireView != null &&
                            rewireViewWithLabel.rewireView.CrossRefGridView != null)
                        {
                            rewireViewWithLabel.rewireView.CrossRefGridView.CollapseAll();
                            commandHandled = true;
                        }
                    }
                    break;
                case "menuGotoUsage.1426304B-0375-4313-A4A0-41CAFE85E06F":
                    {
                        if (rewireViewWithLabel != null &&
                            rewireViewWithLabel.rewireView != null &&
                            rewireViewWithLabel.rewireView.CrossRefGridView != null)
                        {
                            rewireViewWithLabel.rewireView.CrossRefGridView.GotoUsage();
                            commandHandled = true;
                        }
                    }
                    break;
            }
            return commandHandled;
        }

        /// <summary>
        /// Subscribes to active view and selection changes, culture changes, combo edits and device
        /// deletion; UnHookEvents removes the same handlers.
        /// </summary>
        protected override void
        DoHookEvents()
        {
            IEvent viewSelEvent = EventManager.GetEvent(
                "ViewSelectedEvent", true,
                 EventPromoteFlags.WorkbenchBroadcast);

            if (viewSelEvent != null)
            {
                viewSelEvent.Targets += new
                    ViewSelectedEventHandler(OnViewSelectedEvent);
            }

            globalSelectionService = Context.GetService(
                typeof(IGlobalSelectionService)) as IGlobalSelectionService;
            if (globalSelectionService != null)
            {
                globalSelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
            }

            if (eventManager == null)
            {
                // The event manager comes from the parent context and is cached, so later hook
                // calls reuse it.
                eventManager = (IEventManager)Context.Parent.GetService(typeof(IEventManager));
            }
            if (eventManager != null)
            {
                IEvent cultureEvent = eventManager.GetEvent("CultureChanged", true,
                    EventPromoteFlags.PromoteToParent);

                if (cultureEvent != null)
                {
                    cultureEvent.Targets += new HmiObjectEventHandler(OnCultureChanged);
                }
            }

            if (comboBoxEditItem != null)
            {
                comboBoxEditItem.Edit.Validating += new
                    CancelEventHandler(OnValidation);
                comboBoxEditItem.EditValueChanged += new
                         EventHandler(OnEVChanged);
                comboBox.SelectedIndexChanged += new EventHandler(OnComboBoxSelectedItemChanged);
            }
            if (eventManager != null)
            {
                eventManager["DeviceDestroy.Deleted"].Targets += new HmiObjectEventHandler(OnDeviceDeleted);
            }
        }

        /// <summary>
        /// Subscribes to object change, delete, rename and create events so the output grid can
        /// follow edits; after the first call the flag makes further calls return at once.
        /// </summary>
        internal void
        DoFindObjectsHookEvents()
        {
            if (objectEventsHooked)
            {
                return;
            }

            EventManager["ObjectChanged"].Targets += new
                ObjectChangedEventHandler(OnObjectChanged);

            EventManager["ObjectDeleted"].Targets += new HmiObjectEventHandler(OnObjectDeleted);

            EventManager["ObjectRenamed"].Targets +=
                new ObjectRenamedEventHandler(OnObjectRenamed);

            EventManager["ObjectCreated"].Targets += new
                HmiObjectEventHandler(OnObjectCreated);


            objectEventsHooked = true;
        }

        /// <summary>
        /// Removal works with newly built delegates because delegates for the same method and
        /// target compare equal. Only the first non-null of the four narrower editor interfaces is
        /// unsubscribed and cleared here.
        /// </summary>
        protected void
        UnHookEvents()
        {
            IEvent evt = EventManager.GetEvent("ViewSelectedEvent", false,
                EventPromoteFlags.WorkbenchBroadcast);

            if (evt != null)
            {
                evt.Targets -= new ViewSelectedEventHandler(OnViewSelectedEvent);
            }

            if (globalSelectionService != null)
            {
                globalSelectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
            }

            if (eventManager != null)
            {
                IEvent cultureEvent = eventManager.GetEvent("CultureChanged", true,
                    EventPromoteFlags.PromoteToParent);

                if (cultureEvent != null)
                {
                    cultureEvent.Targets -= new HmiObjectEventHandler(OnCultureChanged);
                }
            }

            if (objectEventsHooked)
            {
                evt = EventManager["ObjectChanged"];
                if (evt != null)
                {
                    evt.Targets -= new ObjectChangedEventHandler(OnObjectChanged);
                }
                evt = EventManager["ObjectDeleted"];
                if (evt != null)
                {
                    evt.Targets -= new HmiObjectEventHandler(OnObjectDeleted);
                }

                evt = EventManager["ObjectRenamed"];
                if (evt != null)
                {
                    evt.Targets -= new ObjectRenamedEventHandler(OnObjectRenamed);
                }

                evt = EventManager["ObjectCreated"];
                if (evt != null)
                {
                    evt.Targets -= new HmiObjectEventHandler(OnObjectCreated);
                }
            }

            if (findReplaceBase != null)
            {
                findReplaceBase.StringSet -= new StringSetEventHandler(OnStringSet);
            }

            if (findReplaceRegularExtended != null)
            {
                findReplaceRegularExtended.DataChanged -= new EventHandler(OnDataChanged);
                findReplaceRegularExtended = null;
            }
            else if (findReplaceRegular != null)
            {
                findReplaceRegular.DataChanged -= new EventHandler(OnDataChanged);
                findReplaceRegular = null;
            }
            else if (findReplaceGrid != null)
            {
                findReplaceGrid.DataChanged -= new EventHandler(OnDataChanged);
                findReplaceGrid = null;
            }
            else if (findReplaceGeneral != null)
            {
                findReplaceGeneral.DataChanged -= new EventHandler(OnDataChanged);
                findReplaceGeneral = null;
            }

            findReplaceBase = null;
            // The next GetDataFromView subscribes again to whichever editor is bound by then.
            attachedToDataChangeEvent = false;
            if (comboBoxEditItem != null)
            {
                comboBoxEditItem.Edit.Validating -= new
                                  CancelEventHandler(OnValidation);
                comboBoxEditItem.EditValueChanged -= new
                         EventHandler(OnEVChanged);
                comboBox.SelectedIndexChanged -= new EventHandler(OnComboBoxSelectedItemChanged);
            }
            if (eventManager != null)
            {
                eventManager["DeviceDestroy.Deleted"].Targets -= new HmiObjectEventHandler(OnDeviceDeleted);
            }
        }

        /// <summary>
        /// Forwards the change to the output grid's cross-reference data only while the frame is
        /// shown or auto-hidden and the grid has items. Exceptions other than out-of-memory are
        /// logged so they do not propagate into the event source.
        /// </summary>
        private void
        OnObjectChanged(object source, ObjectChangedEventArgs eventArgs)
        {
            if (objectFindViewWithLabel != null &&
                    !objectFindViewWithLabel.IsDisposed &&
                    findOutputFrame != null)
            {
                if (findOutputFrame.Visible ||
                    findOutputFrame.AutoHide)
                {
                    if (objectFindViewWithLabel.objectFindView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject != null &&
                       objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject.ItemList.Count
                           > 0)
                    {
                        try
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.
                                CrossRefObject.OnObjectChanged(source, eventArgs);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {

                            HandleException(
                                System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + "::" +
                                System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards deletions to the output grid under the same conditions as OnObjectChanged,
        /// logging any failure.
        /// </summary>
        private void
        OnObjectDeleted(object source, HmiObjectEventArgs eventArgs)
        {
            // event fired after object has been removed   
            if (objectFindViewWithLabel != null &&
                    !objectFindViewWithLabel.IsDisposed &&
                    findOutputFrame != null)
            {
                if (findOutputFrame.Visible ||
                    findOutputFrame.AutoHide)
                {
                    if (objectFindViewWithLabel.objectFindView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject != null &&
                       objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject.ItemList.Count
                           > 0)
                    {
                        try
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.
                                CrossRefObject.OnObjectDeleted(source, eventArgs);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                                System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards renames to the output grid under the same conditions as OnObjectChanged.
        /// </summary>
        private void
        OnObjectRenamed(object source, ObjectRenamedEventArgs eventArgs)
        {
            // event fired after the object has been renamed
            if (objectFindViewWithLabel != null &&
                    !objectFindViewWithLabel.IsDisposed &&
                    findOutputFrame != null)
            {
                if (findOutputFrame.Visible ||
                    findOutputFrame.AutoHide)
                {
                    if (objectFindViewWithLabel.objectFindView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject != null &&
                       objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject.ItemList.Count
                           > 0)
                    {
                        try
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.
                                CrossRefObject.OnObjectRenamed(source, eventArgs);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                                System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards creations to the output grid under the same conditions as OnObjectChanged.
        /// </summary>
        private void
        OnObjectCreated(object source, HmiObjectEventArgs eventArgs)
        {
            // event fired after the object has been created
            if (objectFindViewWithLabel != null &&
                    !objectFindViewWithLabel.IsDisposed &&
                    findOutputFrame != null)
            {
                if (findOutputFrame.Visible ||
                    findOutputFrame.AutoHide)
                {
                    if (objectFindViewWithLabel.objectFindView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView != null
                       && objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject != null &&
                       objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject.ItemList.Count
                           > 0)
                    {
                        try
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.
                                CrossRefObject.OnObjectCreated(source, eventArgs);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                                System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads strings and then lets each open view relabel itself. Each step has its own try
        /// block, so one failing view does not stop the others from updating.
        /// </summary>
        protected virtual void
        OnCultureChanged(
            object sender,
            HmiObjectEventArgs args)
        {
            try
            {
                InitStrings();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
            }

            if (objectFindViewWithLabel != null &&
                    !objectFindViewWithLabel.IsDisposed &&
                    objectFindViewWithLabel.objectFindView != null)
            {
                try
                {
                    objectFindViewWithLabel.objectFindView.OnCultureChanged(sender, args);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                        System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                }
            }

            if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
            {
                try
                {
                    stringFindReplaceDialog.OnCultureChanged(sender, args);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                        System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                }
            }

            if (rewireViewWithLabel != null && !rewireViewWithLabel.IsDisposed)
            {
                try
                {
                    rewireViewWithLabel.rewireView.OnCultureChanged(sender, args);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                        System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                }
            }
            if (previewGridView != null && !previewGridView.IsDisposed)
            {
                try
                {
                    previewGridView.OnCultureChanged(sender, args);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                        System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
                }
            }

        }

        /// <summary>
        /// Keeps stringInCombo and an open dialog in step with the toolbar combo. Search-down is
        /// enabled only when the text is non-empty and an editor with find support is bound.
        /// </summary>
        private void
        OnEVChanged(object sender, EventArgs eventArgs)
        {
            ResetFlagsForSearchAround();
            if ((string)comboBoxEditItem.EditValue != stringInCombo)
            {
                if (comboBoxEditItem.EditValue == null)
                {
                    stringInCombo = string.Empty;
                }
                else
                {
                    stringInCombo = (string)comboBoxEditItem.EditValue;
                }
                if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                {
                    stringFindReplaceDialog.SetString(stringInCombo);
                }
            }

            if (searchDownButtonItem != null)
            {
                searchDownButtonItem.Enabled = false;

                if (stringInCombo.Length > 0 &&
                    findReplaceBase != null)
                {
                    searchDownButtonItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Captures the combo text when the edit is validated, turning null into an empty string.
        /// </summary>
        private void
        OnValidation(
            object sender,
            CancelEventArgs args)
        {
            stringInCombo = (string)comboBoxEditItem.EditValue;

            if (stringInCombo == null)
            {
                stringInCombo = string.Empty;
            }
        }

        /// <summary>
        /// A dropdown pick replaces the search text only when it differs from what is already
        /// stored, and then resets the wrap state for the new string.
        /// </summary>
        private void
        OnComboBoxSelectedItemChanged(
            object sender,
            EventArgs eventArgs)
        {
            DevExpress.XtraEditors.ComboBoxEdit comboBoxEdit
                = sender as DevExpress.XtraEditors.ComboBoxEdit;

            if (comboBoxEdit != null)
            {
                string selectedItem = comboBoxEdit.SelectedItem as string;
                if (selectedItem != null &&
                    (string)comboBoxEditItem.EditValue != stringInCombo)
                {
                    stringInCombo = selectedItem;
                    if (stringInCombo == null)
                    {
                        stringInCombo = string.Empty;
                    }
                    ResetFlagsForSearchAround();
                }
            }
        }

        /// <summary>
        /// The body is empty; active view tracking is done in OnSelectionChanged.
        /// </summary>
        private void
        OnViewSelectedEvent(
            object sender,
            ViewSelectedEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Only an explicit close by the user (not auto-hide) stops a running object search and
        /// empties the grid.
        /// </summary>
        private void
        OnFindOutputUserVisibleChanged(object sender, UserVisibleChangedEventArgs eventArgs)
        {
            if (findOutputFrame != null &&
                !eventArgs.UserVisible &&
                !findOutputFrame.AutoHide
                )
            {
                if (objectFindViewWithLabel != null && !objectFindViewWithLabel.IsDisposed)
                {
                    objectFindViewWithLabel.objectFindView.StopSearchDueToCloseOfFrame();
                    objectFindViewWithLabel.objectFindView.crossRefGridView.Clear();
                }
            }
        }

        /// <summary>
        /// Starts a fresh wrap cycle: no wraps, no hits, a new start snapshot on the next load, and
        /// a forced reload. It does nothing while doNotResetFlagsForSearchAround is set.
        /// </summary>
        internal void
        ResetFlagsForSearchAround()
        {
            if (!doNotResetFlagsForSearchAround)
            {
                hitEnd = 0;
                needResetCurrentPosition = false;
                needResetSearchStartPosition = true;
                dataChanged = true;

                numberOfStringFound = 0;
            }
        }

        /// <summary>
        /// Rebinds find support to the given view: it drops the old editor, looks up the undo host,
        /// casts the control to IFindReplaceBase and enables the toolbar. The caches and
        /// DataChanged subscriptions are cleared so the next CheckForData reloads from the new
        /// editor.
        /// </summary>
        private void
        SelectView(IView view)
        {
            ResetFlagsForSearchAround();
            try
            {
                if (findReplaceBase != null)
                {
                    findReplaceBase.StringSet -= new StringSetEventHandler(OnStringSet);
                    findReplaceBase = null;
                }
                currentViewTransactionHost = null;

                // With no view or no control there is nothing to search, so the controls are
                // disabled and an open dialog is hidden.
                if (currentView == null || currentView.Control == null)
                {
                    StringFindToolbarButtons(false);

                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.Hide();
                    }
                    return;
                }

                if (currentView.ServiceProvider != null)
                {
                    currentViewTransactionHost = (Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost)currentView.ServiceProvider.GetService(
                        typeof(Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost));
                }

                findReplaceBase = currentView.Control as IFindReplaceBase;

                if (findReplaceBase == null)
                {
                    // A control without find support may expose another view through a public
                    // GetViewObject method; if it does, that inner view becomes currentView and is
                    // used for searching.
                    MethodInfo getViewInfo = currentView.Control.GetType().GetMethod("GetViewObject");
                    if (getViewInfo != null)
                    {
                        object result = getViewInfo.Invoke(currentView.Control, null);
                        currentView = result as IView;
                        findReplaceBase = result as IFindReplaceBase;
                    }
                }

                if (findReplaceBase == null)
                {
                    StringFindToolbarButtons(false);

                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.Hide();
                    }
                    return;
                }

                findReplaceBase.StringSet += new StringSetEventHandler(OnStringSet);
                StringFindToolbarButtons(true);

                // Replace is offered only when the view has an undo host and the editor accepts
                // replacement in general (null object, property 0).
                if ((currentViewTransactionHost != null) && findReplaceBase.CanReplace(null, 0))
                {
                    if (this.stringReplaceMenuItem != null)
                    {
                        stringReplaceMenuItem.Enabled = true;
                    }

                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.ReplaceButtonState();
                    }
                }
                else
                {
                    if (this.stringReplaceMenuItem != null)
                    {
                        stringReplaceMenuItem.Enabled = false;
                    }
                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.ReplaceButtonState();
                    }
                }
                dataChanged = true;
                searchObjectArray = null;
                searchPropertyNamesArray = null;
                searchKeyValuesArray = null;
                searchColumnIDsArray = null;
                typeToKeyValues.Clear();
                typeToPropertyNames.Clear();
                if (findReplaceRegularExtended != null)
                {
                    findReplaceRegularExtended.DataChanged -= new EventHandler(OnDataChanged);
                    findReplaceRegularExtended = null;
                }
                if (findReplaceRegular != null)
                {
                    findReplaceRegular.DataChanged -= new EventHandler(OnDataChanged);
                    findReplaceRegular = null;
                }
                if (findReplaceGrid != null)
                {
                    findReplaceGrid.DataChanged -= new EventHandler(OnDataChanged);
                    findReplaceGrid = null;
                }
                if (findReplaceGeneral != null)
                {
                    findReplaceGeneral.DataChanged -= new EventHandler(OnDataChanged);
                    findReplaceGeneral = null;
                }
                attachedToDataChangeEvent = false;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                HandleException(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, this, ex);
            }
        }

        /// <summary>
        /// Ignores notifications that leave the active view unchanged. When SelectView swapped in
        /// an inner view, the comparison fails and SelectView runs again for the same active view.
        /// </summary>
        private void
        OnSelectionChanged(object sender, EventArgs e)
        {
            if (globalSelectionService != null)
            {
                if (currentView == globalSelectionService.ActiveView)
                {
                    return;
                }

                currentView = globalSelectionService.ActiveView;
                SelectView(currentView);
            }
        }

        /// <summary>
        /// A data change in the bound editor invalidates the loaded window and the wrap state, so
        /// the next search reloads.
        /// </summary>
        private void
        OnDataChanged(object sender, EventArgs eventArgs)
        {
            if (currentView != null && sender == currentView.Control || sender == currentView)
            {
                dataChanged = true;
                ResetFlagsForSearchAround();
            }
        }

        /// <summary>
        /// The editor pushes a new search string into the combo and the visible dialog. Clearing
        /// currentSearchString and selectTextLen makes the next search start without a leftover
        /// match.
        /// </summary>
        private void
        OnStringSet(object sender, StringSetEventArgs eventArgs)
        {
            ResetFlagsForSearchAround();
            if (comboBoxEditItem != null && eventArgs != null)
            {
                comboBoxEditItem.EditValue = eventArgs.SetString;
                stringInCombo = comboBoxEditItem.EditValue as string;

                if (stringInCombo == null)
                {
                    stringInCombo = string.Empty;
                }
                if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed &&
                        stringFindReplaceDialog.Visible)
                {
                    stringFindReplaceDialog.SetString(eventArgs.SetString);
                }
            }
            currentSearchString = string.Empty;
            selectTextLen = 0;
        }

        /// <summary>
        /// Hides the output frame when a device is deleted, since its listed results can refer to
        /// that device.
        /// </summary>
        private void
        OnDeviceDeleted(object sender, HmiObjectEventArgs args)
        {
            if (findOutputFrame != null && findOutputFrame.Visible)
            {
                findOutputFrame.Visible = false;
            }
        }

        /// <summary>
        /// Convenience overload that searches from position 0 with no edge characters.
        /// </summary>
        private int
        SearchProperty(
            object propertyValue,
            ref string strFound,
            string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            bool formattedText = false;
            return this.SearchProperty(propertyValue, ref formattedText, ref strFound, String.Empty,
                String.Empty, 0, searchString, searchWholeWord, matchCase, wildCard);
        }

        private int
        SearchProperty(
            object propertyValue,
            ref bool formattedText,
            ref string strFound,
            string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            return this.SearchProperty(propertyValue, ref formattedText, ref strFound, String.Empty,
                String.Empty, 0, searchString, searchWholeWord, matchCase, wildCard);
        }

        /// <summary>
        /// Forwards edgeChar as the left edge character and searches from position 0.
        /// </summary>
        private int
        SearchProperty(object propertyValue,
            ref string strFound,
            string edgeChar,
            int startPos,
            string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            bool formattedText = false;
            return this.SearchProperty(propertyValue, ref formattedText, ref strFound, edgeChar,
                String.Empty, 0, searchString, searchWholeWord, matchCase, wildCard);
        }

        /// <summary>
        /// Searches a property value that carries text objects. It returns Int32.MinValue when the
        /// value is neither an HmiObjectHandle nor a formatted IHmiText, telling callers to search
        /// the plain string themselves; otherwise it returns a match position or -1.
        /// </summary>
        private int
        SearchProperty(
            object propertyValue,
            ref bool formattedText,
            ref string strFound,
            string leftEdgeChar,
            string rightEdgeChar,
            int startPos,
            string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            int position = Int32.MinValue;

            if (propertyValue is HmiObjectHandle)
            {
                // A handle value yields -1 unless it resolves to text; an empty handle is treated
                // as no match.
                position = -1;
                HmiObjectHandle handle = (HmiObjectHandle)propertyValue;
                if (!handle.IsEmpty)
                {
                    IHmiText hmiText = handle.GetHmiBaseObject(Context) as IHmiText;

                    if (hmiText != null && hmiText.IsFormattedText)
                    {
                        formattedText = true;
                        // Formatted text is searched piece by piece over its plain texts, and the
                        // result counts from the start of the whole text.
                        position = FindStringPosition(
                            GetListOfPlainText(hmiText.TextFragments),
                            startPos,
                            leftEdgeChar,
                            rightEdgeChar,
                            searchString,
                            ref strFound,
                            searchWholeWord,
                            matchCase,
                            wildCard,
                            true);
                    }
                    else
                    {
                        startPos = Math.Max(0, startPos);
                        // Plain handle text is taken from currentSearchString cut at startPos, so
                        // here the result counts from startPos rather than from the start of the
                        // text.
                        position = FindStringPosition(
                            currentSearchString.Substring(startPos, currentSearchString.Length - startPos),
                            leftEdgeChar,
                            rightEdgeChar,
                            searchString,
                            ref strFound,
                            searchWholeWord,
                            matchCase,
                            wildCard,
                            true);
                    }
                }
            }
            else if (propertyValue is IHmiText && ((IHmiText)propertyValue).IsFormattedText)
            {
                IHmiText hmiText = (IHmiText)propertyValue;
                formattedText = true;
                position = FindStringPosition(
                    GetListOfPlainText(hmiText.TextFragments),
                    startPos,
                    leftEdgeChar,
                    rightEdgeChar,
                    searchString,
                    ref strFound,
                    searchWholeWord,
                    matchCase,
                    wildCard,
                    true);
            }
            return position;
        }

        /// <summary>
        /// Search for editors that select inside a cell: it continues within the current property
        /// after the current string position, then moves on to later properties and objects,
        /// paging, wrapping and reporting like SearchDown.
        /// </summary>
        private string SearchDownPartCell(string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            if (searchObjectArray == null)
            {
                ShowMessage(strFind, strNoTextFound);
                return string.Empty;
            }
            // A negative object index means no position yet, so the search starts at the window's
            // first object with property index -1.
            if (currentPosition.CurrentObjectIndex < 0)
            {
                currentPosition.CurrentPropertyIndex = -1;
                currentPosition.CurrentObjectIndex = startIndex;
            }
            // i is relative to the window: from the current object's offset up to the window's
            // last element, endIndex - startIndex.
            for (int i = currentPosition.CurrentObjectIndex - startIndex; i < endIndex - startIndex + 1; i++)
            {
                if ((i < 0 && i > (searchObjectArray.Length - 1)) && endIndex < total - 1)
                {
                    GetMoreDataFromView(true);

                    if (searchObjectArray != null)
                    {
                        return SearchDownPartCell(searchString, searchWholeWord, matchCase, wildCard);
                    }
                }
                object obj = searchObjectArray[i];
                if (findReplaceGeneral != null)
                {
                    // General editors expose different properties per object type, so the property
                    // arrays are reloaded for each object's type.
                    GetPropertyNameKeyValues(obj.GetType());
                }

                int length = 0;

                if (findReplaceGrid != null && searchColumnIDsArray != null)
                {
                    length = searchColumnIDsArray.Length;
                }
                else if (findReplaceBase != null
                    && searchPropertyNamesArray != null)
                {
                    length = searchPropertyNamesArray.Length;
                }

                // Starts at the current property, not the next one, because the remaining text of
                // the current cell still has to be searched.
                for (int j = Math.Max(0, currentPosition.CurrentPropertyIndex);
                    j < length; j++)
                {
                    object propertyValue = null;

                    currentSearchString = GetSearchString(i, j, out propertyValue);
                    if (!String.IsNullOrEmpty(currentSearchString))
                    {
                        // The search resumes one character before the stored string position, with
                        // the character before that as left edge. For example, position 5 gives
                        // pos 4 and left edge at index 3, and a hit at offset 2 in the rest
                        // becomes position 6.
                        int pos = currentPosition.CurrentStringPosition - 1;
                        string leftEdgeText = string.Empty;
                        if (pos > 0)
                        {
                            leftEdgeText = currentSearchString.Substring(pos - 1, 1);
                        }

                        string strFound = string.Empty;
                        int position = SearchProperty(propertyValue,
                            ref strFound,
                            leftEdgeText,
                            pos,
                            searchString,
                            searchWholeWord, matchCase,
                            wildCard);
                        // Plain strings are searched here: formatted text via its plain pieces,
                        // anything else from pos onward.
                        if (position == Int32.MinValue)
                        {
                            if (IsFormattedText(obj, searchPropertyNamesArray[j]))
                            {
                                position = FindStringPosition(GetListOfPlainText(currentSearchString),
                                    pos, leftEdgeText, searchString, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);
                            }
                            else
                            {
                                pos = Math.Max(0, pos);
                                position = FindStringPosition(currentSearchString.Substring(pos,
                                    currentSearchString.Length - pos),
                                    leftEdgeText, searchString, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);
                            }
                        }
                        selectTextLen = strFound.Length;
                        if (position >= 0)
                        {
                            numberOfStringFound++;
                            currentPosition.CurrentStringPosition =
                                position + pos;

                            // After a wrap, a hit at or beyond the start position in the start
                            // cell, or any hit after a second wrap, means the whole view has been
                            // covered, so the search ends with a message instead of highlighting.
                            if (hitEnd > 0)
                            {
                                if (i + startIndex == searchStartPosition.CurrentObjectIndex &&
                                    j == searchStartPosition.CurrentPropertyIndex &&
                                    currentPosition.CurrentStringPosition >= searchStartPosition.CurrentStringPosition
                                    || hitEnd > 1)
                                {
                                    if (numberOfStringFound == 0)
                                    {
                                        ShowMessage(strFind, strNoTextFound);
                                    }
                                    else
                                    {
                                        ShowMessage(strFind, strReachStart);
                                    }
                                    ResetFlagsForSearchAround();
                                    return string.Empty;
                                }
                            }

                            HighLightString(i, j,
                                currentPosition.CurrentStringPosition, selectTextLen);

                            UpdateReplaceButton(obj, j);

                            return strFound;
                        }
                        else
                        {
                            if (hitEnd > 0)
                            {
                                if (i + startIndex == searchStartPosition.CurrentObjectIndex &&
                                    j == searchStartPosition.CurrentPropertyIndex
                                    || hitEnd > 1)
                                {
                                    if (numberOfStringFound == 0)
                                    {
                                        ShowMessage(strFind, strNoTextFound);
                                    }
                                    else
                                    {
                                        ShowMessage(strFind, strReachStart);
                                    }
                                    ResetFlagsForSearchAround();
                                    return string.Empty;
                                }
                            }

                            currentPosition.CurrentStringPosition = 0;
                            selectTextLen = 0;

                            currentPosition.CurrentPropertyIndex++;
                        }
                    }
                }

                // More objects remain in the window, so the next one starts at property 0.
                if (i < searchObjectArray.Length - 1)
                {
                    currentPosition.CurrentPropertyIndex = 0;
                }
                else if (endIndex < total - 1)
                {
                    GetMoreDataFromView(true);

                    if (searchObjectArray != null)
                    {
                        return SearchDownPartCell(searchString, searchWholeWord, matchCase, wildCard);
                    }
                }
                else if (!inReplaceAll)
                {
                    IUIErrorService errService =
                        Context.GetService(typeof(IUIErrorService)) as IUIErrorService;

                    IWorkbenchFrame frame =
                        Context.GetService(typeof(IWorkbenchFrame)) as IWorkbenchFrame;

                    if (errService != null && frame != null)
                    {
                        DialogResult response = errService.DisplayErrorMessage(frame.MainFrame,
                            MessageBoxButtons.YesNo, UIErrorServiceLevel.Information, strFind, strReachEndQuestion);

                        // Yes counts a wrap, resets the position to the top on the next load and
                        // forces a reload before searching again.
                        if (response == DialogResult.Yes)
                        {
                            hitEnd += 1;
                            needResetCurrentPosition = true;
                            dataChanged = true;
                            return HandleSearchDown(searchString, searchWholeWord, matchCase, wildCard);
                        }
                        else
                        {
                            ResetFlagsForSearchAround();
                            return string.Empty;
                        }
                    }
                }
            }
            selectTextLen = 0;
            return string.Empty;
        }

        /// <summary>
        /// Whole-cell search for regular, grid and general editors. It starts at the property after
        /// the current one, so repeating Find moves past the last hit, then scans later objects,
        /// loads further pages and offers to wrap at the end.
        /// </summary>
        private string SearchDown(string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            if (searchObjectArray == null)
            {
                ShowMessage(strFind, strNoTextFound);
                return string.Empty;
            }

            // A missing position or one before the loaded window restarts at the window's first
            // object.
            if (currentPosition.CurrentObjectIndex < 0 ||
                currentPosition.CurrentObjectIndex < startIndex)
            {
                currentPosition.CurrentPropertyIndex = -1;
                currentPosition.CurrentObjectIndex = startIndex;
            }

            for (int i = currentPosition.CurrentObjectIndex - startIndex; i < endIndex - startIndex + 1; i++)
            {
                if ((i < 0 && i > (searchObjectArray.Length - 1)) && endIndex < total - 1)
                {
                    GetMoreDataFromView(true);

                    if (searchObjectArray != null)
                    {
                        return SearchDown(searchString, searchWholeWord, matchCase, wildCard);
                    }
                }

                object obj = searchObjectArray[i];

                if (findReplaceGeneral != null)
                {
                    GetPropertyNameKeyValues(obj.GetType());
                }

                int length = 0;
                if (findReplaceGrid != null && searchColumnIDsArray != null)
                {
                    length = searchColumnIDsArray.Length;
                }
                else if (findReplaceBase != null && searchPropertyNamesArray != null)
                {
                    length = searchPropertyNamesArray.Length;
                }

                // Starting at CurrentPropertyIndex + 1 skips the cell already reported; a reset to
                // -1 makes the scan begin at property 0.
                for (int j = Math.Max(0, currentPosition.CurrentPropertyIndex + 1);
                    j < length; j++)
                {
                    // After a wrap the scan stops once it passes the start cell. For example, with
                    // the start at object 3, property 1, it stops at object 3, property 2, or at
                    // property 0 of any later object, and always on a second wrap.
                    if (hitEnd > 0)
                    {
                        if ((i + startIndex == Math.Max(0, searchStartPosition.CurrentObjectIndex) &&
                            j > Math.Max(0, searchStartPosition.CurrentPropertyIndex))
                            || ((i + startIndex > Math.Max(0, searchStartPosition.CurrentObjectIndex)) && j == 0)
                            || hitEnd > 1)
                        {
                            if (numberOfStringFound == 0)
                            {
                                ShowMessage(strFind, strNoTextFound);
                            }
                            else
                            {
                                ShowMessage(strFind, strReachStart);
                            }
                            ResetFlagsForSearchAround();
                            return string.Empty;
                        }
                    }
                    object propertyValue = null;
                    string propertyName = string.Empty;
                    if (searchPropertyNamesArray != null)
                    {
                        propertyName = searchPropertyNamesArray[j];
                    }
                    currentSearchString = GetSearchString(i, j, out propertyValue);

                    if (!String.IsNullOrEmpty(currentSearchString))
                    {
                        string strFound = string.Empty;
                        currentPosition.CurrentStringPosition = SearchProperty(propertyValue,
                            ref strFound, searchString, searchWholeWord,
                            matchCase, wildCard);
                        // The property value carried no text object, so the text read by
                        // GetSearchString is searched directly from its start.
                        if (currentPosition.CurrentStringPosition == Int32.MinValue)
                        {
                            if (IsFormattedText(obj, propertyName))
                            {
                                IList list = GetListOfPlainText(currentSearchString);
                                currentPosition.CurrentStringPosition = FindStringPosition(list,
                                    0, string.Empty, searchString, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);
                            }
                            else
                            {
                                currentPosition.CurrentStringPosition = FindStringPosition(currentSearchString,
                                    string.Empty, searchString, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);
                            }
                        }
                        selectTextLen = strFound.Length;
                        if (currentPosition.CurrentStringPosition >= 0)
                        {
                            numberOfStringFound++;

                            // During ReplaceAll on grid editors no highlighting is done, to avoid
                            // selecting every hit; other editors still highlight, which also
                            // stores the position.
                            if (findReplaceGrid == null || !inReplaceAll)
                            {
                                HighLightString(i, j,
                                       currentPosition.CurrentStringPosition, selectTextLen);
                            }

                            if (!inReplaceAll)
                            {
                                UpdateReplaceButton(obj, j);
                            }
                            else
                            {
                                currentPosition.CurrentObjectIndex = i + startIndex;
                                currentPosition.CurrentPropertyIndex = j;
                            }
                            return strFound;
                        }
                        else
                        {
                            currentPosition.CurrentStringPosition = selectTextLen = 0;
                        }
                    }
                }

                // The next object is scanned from its first property because the loop adds 1 to
                // -1.
                if (i < searchObjectArray.Length - 1)
                {
                    currentPosition.CurrentPropertyIndex = -1;
                }
                else if (endIndex < total - 1)
                {
                    GetMoreDataFromView(true);

                    if (searchObjectArray != null)
                    {
                        return SearchDown(searchString, searchWholeWord, matchCase, wildCard);
                    }
                }

                else if (!inReplaceAll)
                {
                    IUIErrorService errService =
                        Context.GetService(typeof(IUIErrorService)) as IUIErrorService;

                    IWorkbenchFrame frame =
                        Context.GetService(typeof(IWorkbenchFrame)) as IWorkbenchFrame;

                    if (errService != null && frame != null)
                    {
                        DialogResult response = errService.DisplayErrorMessage(frame.MainFrame,
                            MessageBoxButtons.YesNo, UIErrorServiceLevel.Information, strFind, strReachEndQuestion);

                        if (response == DialogResult.Yes)
                        {
                            hitEnd += 1;
                            needResetCurrentPosition = true;
                            dataChanged = true;
                            return HandleSearchDown(searchString, searchWholeWord, matchCase, wildCard);
                        }
                        else
                        {
                            ResetFlagsForSearchAround();
                            return string.Empty;
                        }
                    }
                }
            }
            selectTextLen = 0;
            return string.Empty;
        }

        /// <summary>
        /// Decides whether a property holds formatted text: an IHmiText reports it directly, a
        /// screen item view is checked through its property table, and an IFormattedText object
        /// counts only for its "Text" property.
        /// </summary>
        private static bool IsFormattedText(object o, string propertyName)
        {
            bool formattedText = false;
            IHmiText hmiTextObj = o as IHmiText;
            if (hmiTextObj != null)
            {
                formattedText = hmiTextObj.IsFormattedText;
            }
            else if (o is IScreenItemView)
            {
                formattedText = IsFormattedText((IScreenItemView)o, propertyName);
            }
            else if (o is IFormattedText && propertyName == "Text")
            {
                formattedText = true;
            }
            return formattedText;
        }

        private static bool IsFormattedText(IScreenItemView siv, string propertyName)
        {
            // Formatted only when the screen item's property exists, holds a non-empty handle, and
            // that handle resolves to text marked as formatted; anything else is false.
            IPropertyTableEx propertyTableEx = siv?.HmiScreenItem as IPropertyTableEx;
            if (propertyTableEx != null && propertyTableEx.Contains(propertyName))
            {
                object textHandleObj = propertyTableEx[propertyName];
                if (textHandleObj is HmiObjectHandle textHandle && textHandle != HmiObjectHandle.Empty)
                {
                    if (textHandle.GetHmiObject(siv.HmiScreenItem.Context) is IHmiText textObj)
                    {
                        return textObj.IsFormattedText;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// handle the search down and reset some parameters
        /// </summary>
        internal string HandleSearchDown(
            string searchString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            // The wait cursor is restored in finally, so it also comes back when the search
            // throws.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                captured = string.Empty;

                // An empty pattern, or a view with no data, ends the search with a "not found"
                // message, which is shown only outside ReplaceAll.
                if (!String.IsNullOrEmpty(searchString) && CheckForData(true))
                {
                    // A position beyond the loaded window needs the next page before searching.
                    if (currentPosition.CurrentObjectIndex > endIndex &&
                            currentPosition.CurrentObjectIndex < total - 1)
                    {
                        GetMoreDataFromView(true);
                    }

                    // Editors that select inside a cell use SearchDownPartCell; the other three
                    // editor kinds search whole cells.
                    if (findReplaceRegularExtended != null)
                    {
                        captured = SearchDownPartCell(searchString, searchWholeWord,
                            matchCase, wildCard);
                    }
                    else if (findReplaceRegular != null || findReplaceGrid != null || findReplaceGeneral != null)
                    {
                        captured = SearchDown(searchString, searchWholeWord,
                            matchCase, wildCard);
                    }
                }
                else
                {
                    if (!inReplaceAll)
                    {
                        ShowMessage(strFind, strNoTextFound);
                    }
                }

                return captured;
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Parses formatted XML into text fragments. Text that fails to parse becomes one
        /// unformatted fragment holding the raw string, so replacement still has something to
        /// rewrite.
        /// </summary>
        private ArrayList GetTextFragmentList(string fmtText)
        {
            FormattedTextXmlReader reader = new FormattedTextXmlReader(fmtText);
            IList result = null;
            try
            {
                result = reader.ReadFormattedTextXml();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                TextFragment tf = new TextFragment(Formats.None, String.Empty, fmtText);
                return new ArrayList { tf };
            }

            return new ArrayList(result);
        }

        /// <summary>
        /// Returns a one-element list: the raw text when it does not look like XML, otherwise its
        /// plain text. For example "&lt;b&gt;x&lt;/b&gt;" is parsed, while "a&lt;b&gt;" is kept as
        /// it is.
        /// </summary>
        private IList GetListOfPlainText(String fmtText)
        {
            ArrayList listOfPlainText = new ArrayList();
            if (IsNotValidXml(fmtText))
            {
                listOfPlainText.Add(fmtText);
            }
            else
            {
                FormattedTextXmlReader reader = new FormattedTextXmlReader(fmtText);
                listOfPlainText.Add(reader.GetPlainText(Context));
            }

            return listOfPlainText;
        }

        /// <summary>
        /// Only the first and last characters are checked, so text that merely starts with '&lt;'
        /// and ends with '&gt;' counts as XML; an empty string counts as not XML.
        /// </summary>
        private bool IsNotValidXml(string text)
        {
            if (!text.StartsWith("<"))
            {
                return true;
            }
            if (!text.EndsWith(">"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges runs of plain fragments, those of exactly type TextFragment, into one string,
        /// while each derived fragment becomes its own entry. For example plain "ab", plain "c", a
        /// reference and plain "d" give "abc", the reference's plain text and "d". Matches are
        /// searched per entry, so they never cross a reference.
        /// </summary>
        private IList GetListOfPlainText(IList listOfFrag)
        {
            IList listOfPlainText = new ArrayList();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < listOfFrag.Count; i++)
            {
                TextFragment frag = (TextFragment)listOfFrag[i];
                if (frag.GetType() == typeof(TextFragment))
                {
                    sb.Append(frag.Text);
                }
                else
                {
                    if (sb.Length > 0)
                    {
                        listOfPlainText.Add(sb.ToString());
                        sb.Length = 0;
                    }
                    listOfPlainText.Add(frag.GetPlainText(Context));
                }
            }
            if (sb.Length > 0)
            {
                listOfPlainText.Add(sb.ToString());
                sb = null;
            }
            return listOfPlainText;
        }

        /// <summary>
        /// Replaces the current hit and optionally searches for the next one. When no valid
        /// position exists yet, it first searches from the top so there is a hit to replace.
        /// </summary>
        internal string
        Replace(
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown,
            out int occurrenceInCell)
        {
            doNotResetFlagsForSearchAround = true;
            string result = string.Empty;
            if (currentPosition.CurrentObjectIndex < 0 || currentPosition.CurrentPropertyIndex < 0)
            {
                currentPosition = new SearchPosition(0, -1, 0);
                SearchDown(pattern, searchWholeWord, matchCase, wildCard);
            }
            findReplaceRegularExtended = findReplaceBase as IFindReplaceRegularExtended;

            // Editors that select inside a cell replace just the selected occurrence, except
            // during ReplaceAll, where whole cells are rewritten.
            if (findReplaceRegularExtended != null && !inReplaceAll)
            {
                result = ReplacePartCell(pattern, replacingString,
                    searchWholeWord, matchCase, wildCard, searchDown, out occurrenceInCell);
            }
            else
            {
                result = ReplaceWholeCell(pattern, replacingString,
                    searchWholeWord, matchCase, wildCard, searchDown, out occurrenceInCell);
            }

            doNotResetFlagsForSearchAround = false;
            return result;
        }

        /// <summary>
        /// Replaces every occurrence of the pattern in the current property. Formatted text is
        /// rewritten fragment by fragment, and plain text is sent to the editor or, for grids
        /// during ReplaceAll, queued in listToReplaceString; searchDown then moves to the next hit.
        /// </summary>
        internal string ReplaceWholeCell(
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown,
            out int occurrenceInCell)
        {
            occurrenceInCell = 0;
            if (String.IsNullOrEmpty(pattern) || !CheckForData(true))
            {
                return string.Empty;
            }
            // Without a current property there is nothing to replace, and the captured text is
            // cleared.
            if (currentPosition.CurrentObjectIndex < 0 || currentPosition.CurrentPropertyIndex < 0)
            {
                captured = string.Empty;
                return string.Empty;
            }
            if (currentView != null && currentViewTransactionHost != null)
            {
                int sindex = currentPosition.CurrentObjectIndex - startIndex;
                object obj = searchObjectArray[sindex];
                if (findReplaceGeneral != null)
                {
                    GetPropertyNameKeyValues(obj.GetType());
                }
                if (findReplaceBase.CanReplace(obj, currentPosition.CurrentPropertyIndex))
                {
                    object propertyValue = null;
                    currentSearchString = GetSearchString(sindex, currentPosition.CurrentPropertyIndex, out propertyValue);

                    string propertyName = string.Empty;
                    if (searchPropertyNamesArray != null &&
                        currentPosition.CurrentPropertyIndex < searchPropertyNamesArray.Length)
                    {
                        propertyName = searchPropertyNamesArray[currentPosition.CurrentPropertyIndex];
                    }
                    string stringToReplace = currentSearchString;
                    string strFound = string.Empty;
                    var formattedText = false;
                    int position = SearchProperty(propertyValue, ref formattedText, ref strFound, pattern,
                        searchWholeWord, matchCase, wildCard);

                    // Values that are not text objects are checked here as formatted or plain,
                    // with position 0 as the start.
                    if (position == Int32.MinValue)
                    {
                        if (formattedText = IsFormattedText(obj, propertyName))
                        {
                            position = FindStringPosition(GetListOfPlainText(currentSearchString),
                                0, string.Empty, pattern, ref strFound,
                                searchWholeWord, matchCase, wildCard, true);
                        }
                        else
                        {
                            position = FindStringPosition(stringToReplace, string.Empty, pattern, ref strFound,
                                searchWholeWord, matchCase, wildCard, true);
                        }
                    }
                    selectTextLen = strFound.Length;
                    if (position >= 0)
                    {
                        SearchPosition tempPos = new SearchPosition(currentPosition.CurrentObjectIndex,
                            currentPosition.CurrentPropertyIndex, 0);
                        //for undo
                        Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction utahRedoUndo = null;

                        // Each single replace is its own undo step; ReplaceAll creates none per
                        // cell.
                        if (!inReplaceAll)
                        {
                            utahRedoUndo = Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.CreateTransaction(
                                this.strReplace, currentViewTransactionHost);
                            utahRedoUndo.CommitOnDispose = true;
                        }
                        // Formatted text is edited as a fragment list. Each pass rewrites the
                        // fragment range holding one match and then searches again after the
                        // replacement until no match is left.
                        if (formattedText)
                        {
                            int iRef = 0;
                            ArrayList listOfFrag = null, newListOfFrag = null;

                            while (position >= 0)
                            {
                                if (newListOfFrag == null)
                                {
                                    listOfFrag = GetTextFragmentList(currentSearchString);
                                    newListOfFrag = new ArrayList();
                                }
                                else
                                {
                                    listOfFrag.Clear();
                                    listOfFrag.AddRange(newListOfFrag);
                                    newListOfFrag.Clear();
                                }

                                selectTextLen = strFound.Length;
                                int sAt = 0, eAt = 0, startPos = 0;
                                int kRef = 0;
                                bool endFound = false;
                                bool startFound = false;
                                string totalString = String.Empty;
                                string leftEdgeChar = String.Empty;
                                bool isRefAffected = false;
                                // Finds the fragment holding the match start (eAt) and the one
                                // holding its end (startPos), and notes whether a non-plain
                                // fragment such as a reference lies in that range. For example,
                                // plain "Hello " plus bold "world" with match "wor" at 6 gives eAt
                                // = startPos = 1.
                                foreach (TextFragment frag in listOfFrag)
                                {
                                    string plainText = frag.GetPlainText(Context);
                                    if (position >= sAt && position < sAt + plainText.Length)
                                    {
                                        eAt = kRef;
                                        startFound = true;
                                    }
                                    if (startFound && !endFound)
                                    {
                                        if (frag.GetType() != typeof(TextFragment))
                                        {
                                            isRefAffected = true;
                                        }
                                    }
                                    sAt += plainText.Length;
                                    totalString += plainText;

                                    if ((position + selectTextLen <= sAt) && !endFound)
                                    {
                                        startPos = kRef;
                                        endFound = true;
                                    }
                                    kRef++;
                                }

                                string leftString = String.Empty;
                                string rightString = String.Empty;

                                // startPos2 is the offset where this pass's search began; iRef is
                                // rebuilt below as the plain-text offset of the rewritten list.
                                int startPos2 = iRef;

                                kRef = 0;
                                iRef = 0;
                                for (kRef = 0; kRef < eAt; kRef++)
                                {
                                    TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                    newListOfFrag.Add(textFrag);
                                    iRef += textFrag.GetPlainText(Context).Length;
                                }

                                for (kRef = eAt; kRef <= startPos; kRef++)
                                {
                                    TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                    string plainString = textFrag.GetPlainText(Context);

                                    // A match touching a reference fragment is left unchanged and
                                    // the next search resumes one character after the match start.
                                    if (isRefAffected)
                                    {
                                        newListOfFrag.Add(textFrag);
                                        if (kRef == startPos)
                                        {
                                            iRef = position + 1;
                                        }
                                    }
                                    else
                                    {
                                        // An empty fragment with the start fragment's format is
                                        // kept ahead of the new text so the format tags still
                                        // appear in the written XML.
                                        if (kRef == eAt)
                                        {
                                            if (textFrag.Format != Formats.None ||
                                                textFrag.FormatTags != String.Empty)
                                            {
                                                TextFragment newTextFrag =
                                                    new TextFragment(textFrag.Format, textFrag.FormatTags, String.Empty);
                                                newListOfFrag.Add(newTextFrag);
                                            }
                                        }

                                        leftString += plainString;

                                        if (kRef == startPos)
                                        {
                                            string targetString = leftString;
                                            string refText = String.Empty;
                                            refText = leftEdgeChar = String.Empty;
                                            // Text before the search offset is kept as it is; the
                                            // character before the offset becomes the left edge
                                            // for the whole-word check.
                                            int diffpos = startPos2 - iRef;
                                            if (diffpos > 0)
                                            {
                                                leftEdgeChar = totalString.Substring(diffpos - 1, 1);
                                                targetString =
                                            leftString.Substring(diffpos, leftString.Length - diffpos);
                                                refText = leftString.Substring(0, diffpos);
                                                iRef += diffpos;
                                            }

                                            int pos2 = FindStringPosition(targetString, leftEdgeChar, pattern,
                                            ref strFound, searchWholeWord, matchCase, wildCard, true);
                                            if (pos2 > 0)
                                            {
                                                refText += targetString.Substring(0, pos2);
                                                iRef += pos2;
                                            }
                                            int occTemp = 0;
                                            // The prefix, the replaced match and, when the match
                                            // lies in one fragment, the tail go into one
                                            // unformatted fragment. In the example this yields
                                            // "Wld", so the rest of the formatted fragment is
                                            // written unformatted.
                                            string newString2 = GetNewString(
                                                targetString.Substring(pos2, strFound.Length), pattern, replacingString,
                                                searchWholeWord, matchCase, wildCard, ref occTemp);
                                            refText += newString2;
                                            iRef += replacingString.Length;

                                            int tailLength = targetString.Length - pos2 - strFound.Length;
                                            if (tailLength > 0)
                                            {
                                                rightString = targetString.Substring(targetString.Length - tailLength,
                                                    tailLength);
                                            }
                                            else
                                            {
                                                rightString = string.Empty;
                                            }

                                            if (eAt == startPos)
                                            {
                                                refText += rightString;
                                            }
                                            TextFragment newTextFrag = new TextFragment(Formats.None, String.Empty, refText);
                                            newListOfFrag.Add(newTextFrag);
                                        }
                                    }
                                }

                                // Fragments wholly covered by the match keep only their format
                                // tags as empty fragments.
                                for (kRef = eAt + 1; kRef < startPos; kRef++)
                                {
                                    TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                    if (textFrag.Format != Formats.None ||
                                        textFrag.FormatTags != String.Empty)
                                    {
                                        TextFragment newTextFrag =
                                            new TextFragment(textFrag.Format, textFrag.FormatTags, String.Empty);
                                        newListOfFrag.Add(newTextFrag);
                                    }
                                }
                                // When the match spans several fragments, the tail text stays in
                                // the last fragment with that fragment's format.
                                if (eAt != startPos)
                                {
                                    TextFragment startPosTextFrag = (TextFragment)listOfFrag[startPos];
                                    TextFragment textFrag =
                                        new TextFragment(startPosTextFrag.Format,
                                            startPosTextFrag.FormatTags, rightString);
                                    newListOfFrag.Add(textFrag);
                                }

                                kRef = startPos + 1;

                                for (kRef = startPos + 1; kRef < listOfFrag.Count; kRef++)
                                {
                                    TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                    newListOfFrag.Add(textFrag);

                                    rightString += textFrag.Text;
                                }
                                startPos = 0;
                                leftString = String.Empty;
                                IList list = GetListOfPlainText(newListOfFrag);

                                // Finds the character just before iRef in the rebuilt plain text
                                // to serve as the left edge of the next search; at a piece
                                // boundary the edge is empty.
                                if (iRef > 0)
                                {
                                    foreach (string s in list)
                                    {
                                        if (iRef == startPos)
                                        {
                                            leftString = String.Empty;
                                            break;
                                        }
                                        if (iRef < startPos + s.Length)
                                        {
                                            leftString = s.Substring(iRef - startPos - 1, 1);
                                            break;
                                        }
                                        startPos += s.Length;
                                    }
                                }
                                // Searches again from just after the replacement. In the example
                                // "Hello Wld" is searched from 7 with left edge "W", finds nothing
                                // and ends the loop with one occurrence.
                                position =
                                    FindStringPosition(list, iRef, leftString,
                                        pattern, ref strFound, searchWholeWord, matchCase, wildCard, true);

                                // Only matches actually replaced are counted; matches skipped
                                // because of references are not.
                                if (!isRefAffected)
                                {
                                    occurrenceInCell = occurrenceInCell + 1;
                                }
                            }

                            FormattedTextXmlWriter writer = new FormattedTextXmlWriter(newListOfFrag);
                            string formattedString = writer.WriteFormattedTextXml();

                            // Empty tag pairs left by the kept empty fragments are removed before
                            // the text is written back.
                            formattedString = EliminateEmptyFormats(formattedString);

                            IHmiText hmiText = null;
                            // The new XML is written into the text object behind a handle, into
                            // the IHmiText value itself, or for other formatted owners through the
                            // editor's ReplaceString over the whole old text.
                            if (propertyValue is HmiObjectHandle)
                            {
                                HmiObjectHandle handle = (HmiObjectHandle)propertyValue;
                                hmiText = handle.GetHmiBaseObject(Context) as IHmiText;
                                if (hmiText != null && hmiText.IsFormattedText)
                                {
                                    hmiText.Text = formattedString;
                                }
                            }
                            else if (propertyValue is IHmiText)
                            {
                                ((IHmiText)propertyValue).Text = formattedString;
                            }
                            else
                            {
                                // For example, button's text property -- UserText, where UserText doesn't
                                // derived from HmiBaseText. So use findReplaceBase.ReplaceString to do it.
                                if (obj is IHmiText || obj is IFormattedText)
                                {
                                    findReplaceBase.ReplaceString(tempPos, currentSearchString.Length, formattedString);
                                }
                            }
                        }
                        else
                        {
                            // Plain text: GetNewString replaces every occurrence in the cell and
                            // reports how many it replaced.
                            int occTemp = 0;
                            string replacingString2 = GetNewString(stringToReplace, pattern, replacingString,
                                searchWholeWord, matchCase, wildCard, ref occTemp);
                            occurrenceInCell = occurrenceInCell + occTemp;

                            // Grid editors in ReplaceAll collect replacements for the batched
                            // ReplaceList call instead of writing each cell.
                            if (inReplaceAll && findReplaceGrid != null)
                            {
                                listToReplaceString.Add(new
                                    ReplaceInfo(obj, tempPos, currentSearchString.Length, replacingString2, occurrenceInCell));
                            }
                            else
                            {
                                findReplaceBase.ReplaceString(tempPos, currentSearchString.Length, replacingString2);
                            }
                        }

                        if (utahRedoUndo != null)
                        {
                            Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.FinishUtahTransaction(utahRedoUndo,
                                true);
                        }
                    }
                }

                // After replacing, the search moves to the next hit so the dialog shows it and
                // ReplaceAll can continue its loop.
                if (searchDown)
                {
                    return HandleSearchDown(pattern, searchWholeWord, matchCase,
                        wildCard);
                }
               
            }
            captured = string.Empty;
            return string.Empty;
        }

        const char c_tag_start = '<';
        const char c_tag_end = '>';
        const char c_tag_end_slash = '/';

        /// <summary>
        /// The single format letters that EliminateEmptyFormats recognises in tags.
        /// </summary>
        static bool IsFormatCharacter(char c)
        {
            switch (c)
            {
                case 'b':
                case 'f':
                case 'i':
                case 'u':
                    return true;
                default:
                    return false;
            }

        }
        /// <summary>
        /// Removes adjacent opening/closing pairs of one-letter format tags in a single
        /// left-to-right pass. For example "x&lt;b&gt;y&lt;/b&gt;&lt;b&gt;z&lt;/b&gt;" becomes
        /// "x&lt;b&gt;yz&lt;/b&gt;" and "a&lt;b&gt;&lt;/b&gt;c" becomes "ac". Because it does not
        /// repeat, "&lt;b&gt;&lt;i&gt;&lt;/i&gt;&lt;/b&gt;" is left as "&lt;b&gt;&lt;/b&gt;".
        /// </summary>
        static string EliminateEmptyFormats(string s)
        {
            var result = new StringBuilder(s.Length);
            var index = 0;
            while (index < s.Length - 6) // we are detecting <x></x> or </x><x>; x in (bold|flash|italic|underline)
            {
                // A 7-character window starting with '<', ending with '>' and holding a format
                // letter at offset 5 is a candidate. The two tests below match "<x></x>" and
                // "</x><x>" with the same letter on both sides.
                if (s[index] == c_tag_start && s[index + 6] == c_tag_end && IsFormatCharacter(s[index + 5]))
                {
                    if (s[index + 2] == c_tag_end && s[index + 3] == c_tag_start && s[index + 4] == c_tag_end_slash && s[index + 1] == s[index + 5])
                    {
                        index += 7;
                        continue;
                    }
                    else if (s[index + 1] == c_tag_end_slash && s[index + 3] == c_tag_end && s[index + 4] == c_tag_start && s[index + 2] == s[index + 5])
                    {
                        index += 7;
                        continue;
                    }
                }
                result.Append(s[index]);
                ++index;
            }
            // The last six characters cannot start a window, so they are copied unchanged.
            while (index < s.Length)
            {
                result.Append(s[index++]);
            }
            return result.ToString();
        }
        /// <summary>
        /// Replaces only the occurrence currently selected in an editor that selects inside a cell.
        /// It checks that the selection still matches the pattern, writes the new text back, keeps
        /// searchStartPosition in line with the length change, and then optionally searches on.
        /// </summary>
        internal
        string ReplacePartCell(
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown,
            out int occurrenceInCell)
        {
            occurrenceInCell = 0;
            // Unlike ReplaceWholeCell, a pattern made only of whitespace is rejected too.
            if (string.IsNullOrWhiteSpace(pattern)
                || !CheckForData(true))
            {
                return string.Empty;
            }
            if (currentPosition.CurrentObjectIndex < 0 ||
                currentPosition.CurrentPropertyIndex < 0 ||
                currentPosition.CurrentStringPosition < 0)
            {
                captured = string.Empty;
                return string.Empty;
            }

            if (currentView != null && currentViewTransactionHost != null)
            {
                object propertyValue = null;

                int objIndex = currentPosition.CurrentObjectIndex - startIndex;
                object objToFind = searchObjectArray[objIndex];
                string textToSearch = GetSearchString(objIndex, currentPosition.CurrentPropertyIndex, out propertyValue);

                int position = -1;

                if (findReplaceBase.CanReplace(objToFind, currentPosition.CurrentPropertyIndex))
                {
                    // The selection is located from the stored string position and selection
                    // length. For example, position 10 with length 3 gives posToSearch 6, with the
                    // edge characters taken just before index 6 and just after the selection.
                    int posToSearch = currentPosition.CurrentStringPosition - selectTextLen - 1;

                    string strFound = string.Empty;
                    string leftEdgeChar = string.Empty;
                    string rightEdgeChar = string.Empty;
                    if (posToSearch > 0)
                    {
                        leftEdgeChar = textToSearch.Substring(posToSearch - 1, 1);
                    }

                    if (posToSearch + selectTextLen < textToSearch.Length)
                    {
                        rightEdgeChar = textToSearch.Substring(posToSearch + selectTextLen, 1);
                    }

                    bool formattedText = false;
                    if (propertyValue is HmiObjectHandle)
                    {
                        HmiObjectHandle handle = (HmiObjectHandle)propertyValue;
                        IHmiText hmiText = handle.GetHmiBaseObject(Context) as IHmiText;

                        if (hmiText != null && hmiText.IsFormattedText)
                        {
                            formattedText = true;
                        }
                    }

                    // Formatted text, whether behind a handle, as the value or as the object
                    // itself, is rewritten as fragments; anything else takes the plain path below.
                    if (formattedText || propertyValue is IHmiText && ((IHmiText)propertyValue).IsFormattedText
                        || objToFind is IHmiText && ((IHmiText)objToFind).IsFormattedText)
                    {
                        int newPos = posToSearch;
                        position = SearchProperty(propertyValue,
                            ref formattedText, ref strFound,
                            leftEdgeChar, rightEdgeChar, posToSearch,
                            pattern, searchWholeWord, matchCase, wildCard);

                        if (position == Int32.MinValue)
                        {
                            if (objToFind is IHmiText)
                            {
                                position = FindStringPosition(GetListOfPlainText(currentSearchString),
                                    posToSearch, leftEdgeChar, rightEdgeChar, pattern,
                                    ref strFound, searchWholeWord, matchCase, wildCard, searchDown);
                            }
                        }
                        selectTextLen = strFound.Length;
                        if (position >= 0)
                        {
                            //for undo
                            Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction utahRedoUndo = null;

                            if (!inReplaceAll)
                            {
                                utahRedoUndo = Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.CreateTransaction(
                                    this.strReplace, currentViewTransactionHost);
                                utahRedoUndo.CommitOnDispose = true;
                            }

                            string formattedString = String.Empty;

                            // Fragment positions here are measured on each fragment's raw Text,
                            // not on its plain text as in ReplaceWholeCell.
                            ArrayList listOfFrag = GetTextFragmentList(textToSearch);
                            ArrayList newListOfFrag = new ArrayList();

                            int startPos = 0, startFragIndex = 0, endFragIndex = 0;
                            int kRef = 0;
                            bool endFound = false;

                            string totalString = String.Empty;
                            foreach (TextFragment frag in listOfFrag)
                            {
                                if (position >= startPos && position < startPos + frag.Text.Length)
                                {
                                    startFragIndex = kRef;
                                }
                                startPos += frag.Text.Length;
                                totalString += frag.Text;

                                if ((position + selectTextLen <= startPos) &&
                                    !endFound)
                                {
                                    endFragIndex = kRef;
                                    endFound = true;
                                }
                                kRef++;
                            }

                            if (newPos > 0)
                            {
                                if (totalString.Length > newPos)
                                {
                                    leftEdgeChar = totalString.Substring(newPos - 1, 1);
                                }
                            }

                            string leftString = String.Empty;
                            string rightString = String.Empty;
                            int startPos2 = newPos;

                            kRef = 0;
                            newPos = 0;

                            for (kRef = 0; kRef < startFragIndex; kRef++)
                            {
                                TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                newListOfFrag.Add(textFrag);
                                newPos += textFrag.Text.Length;
                            }

                            for (kRef = startFragIndex; kRef <= endFragIndex; kRef++)
                            {
                                TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                if (kRef == startFragIndex)
                                {
                                    // May have string append in the text
                                    if (textFrag.Format != Formats.None ||
                                        textFrag.FormatTags != String.Empty)
                                    {
                                        TextFragment newTextFrag =
                                            new TextFragment(textFrag.Format, textFrag.FormatTags, String.Empty);
                                        newListOfFrag.Add(newTextFrag);
                                    }
                                }

                                leftString += textFrag.Text;

                                if (kRef == endFragIndex)
                                {
                                    string targetString = leftString;
                                    string refText = String.Empty;

                                    // Text before the search start inside the start fragment is
                                    // kept. For example, posToSearch 8 with 6 characters in
                                    // earlier fragments gives diffpos 2, so the first two
                                    // characters stay ahead of the match.
                                    int diffpos = startPos2 - newPos;
                                    if (diffpos > 0)
                                    {
                                        targetString = leftString.Substring(diffpos,
                                            leftString.Length - diffpos);

                                        refText = leftString.Substring(0, diffpos);
                                        newPos += diffpos;
                                    }

                                    int pos2 = FindStringPosition(targetString, leftEdgeChar, rightEdgeChar,
                                        pattern, ref strFound, searchWholeWord, matchCase, wildCard, true);
                                    if (pos2 > 0)
                                    {
                                        refText += targetString.Substring(0, pos2);
                                        newPos += pos2;
                                    }
                                    int occTemp = 0;
                                    string newStr = GetNewString(
                                        targetString.Substring(pos2, strFound.Length), pattern, replacingString,
                                        searchWholeWord, matchCase, wildCard, ref occTemp);
                                    refText += newStr;
                                    newPos += replacingString.Length;

                                    int tailLength = targetString.Length - pos2 - strFound.Length;
                                    if (tailLength > 0)
                                    {
                                        rightString = targetString.Substring(targetString.Length - tailLength,
                                            tailLength);
                                    }
                                    else
                                    {
                                        rightString = string.Empty;
                                    }

                                    if (startFragIndex == endFragIndex)
                                    {
                                        refText += rightString;
                                    }
                                    // As in ReplaceWholeCell, the prefix, the replacement and the
                                    // single-fragment tail form one unformatted fragment after an
                                    // empty fragment carrying the start fragment's format.
                                    TextFragment newTextFrag = new TextFragment(Formats.None, String.Empty, refText);
                                    newListOfFrag.Add(newTextFrag);
                                }
                            }

                            for (kRef = startFragIndex + 1; kRef < endFragIndex; kRef++)
                            {
                                TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                // May have string append in the text
                                if (textFrag.Format != Formats.None ||
                                    textFrag.FormatTags != String.Empty)
                                {
                                    TextFragment newTextFrag =
                                        new TextFragment(textFrag.Format, textFrag.FormatTags, String.Empty);
                                    newListOfFrag.Add(newTextFrag);
                                }
                            }

                            if (startFragIndex != endFragIndex)
                            {
                                TextFragment textFrag = (TextFragment)listOfFrag[endFragIndex];
                                TextFragment newTextFrag =
                                    new TextFragment(textFrag.Format, textFrag.FormatTags, rightString);
                                newListOfFrag.Add(newTextFrag);
                            }

                            for (kRef = endFragIndex + 1; kRef < listOfFrag.Count; kRef++)
                            {
                                TextFragment textFrag = (TextFragment)listOfFrag[kRef];
                                newListOfFrag.Add(textFrag);
                                rightString += textFrag.Text;
                            }

                            FormattedTextXmlWriter writer = new FormattedTextXmlWriter(newListOfFrag);
                            formattedString = writer.WriteFormattedTextXml();

                            formattedString = EliminateEmptyFormats(formattedString);

                            IHmiText hmiText = null;
                            if (propertyValue is HmiObjectHandle)
                            {
                                HmiObjectHandle handle = (HmiObjectHandle)propertyValue;
                                hmiText = handle.GetHmiBaseObject(Context) as IHmiText;

                                if (hmiText != null && hmiText.IsFormattedText)
                                {
                                    hmiText.Text = formattedString;
                                }
                            }
                            else if (propertyValue is IHmiText)
                            {
                                ((IHmiText)propertyValue).Text = formattedString;
                            }
                            else
                            {
                                // A value that is neither a handle nor IHmiText is written back
                                // through the editor, as in ReplaceWholeCell.
                                findReplaceBase.ReplaceString(new SearchPosition(currentPosition.CurrentObjectIndex,
                                    currentPosition.CurrentPropertyIndex, 0), textToSearch.Length, formattedString);
                            }
                            if (utahRedoUndo != null)
                            {
                                Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.FinishUtahTransaction(utahRedoUndo,
                                    true);
                            }
                        }
                    }
                    else
                    {
                        // Plain text: only the selected substring is rechecked against the
                        // pattern, using the characters around it as edges for the whole-word
                        // test.
                        if (posToSearch >= 0 && selectTextLen > 0)
                        {
                            strFound = textToSearch.Substring(posToSearch, selectTextLen);
                            string leftString = string.Empty;
                            if (posToSearch > 0)
                            {
                                leftString = textToSearch.Substring(posToSearch - 1, 1);
                            }

                            textToSearch = strFound;
                            string strFound2 = string.Empty;
                            string strToReplace = strFound;

                            position = FindStringPosition(strFound, leftString, rightEdgeChar, pattern, ref strFound2,
                                searchWholeWord, matchCase, wildCard, true);

                            selectTextLen = strFound2.Length;
                            if (position >= 0)
                            {
                                SearchPosition tempPos2 = new SearchPosition(currentPosition.CurrentObjectIndex,
                                    currentPosition.CurrentPropertyIndex, posToSearch);

                                //for undo
                                Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction utahRedoUndo = null;

                                if (!inReplaceAll)
                                {
                                    utahRedoUndo = Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.CreateTransaction(
                                        this.strReplace, currentViewTransactionHost);
                                    utahRedoUndo.CommitOnDispose = true;
                                }
                                int occTemp = 0;
                                strToReplace = GetNewString(strFound, pattern, replacingString,
                                    searchWholeWord, matchCase, wildCard, ref occTemp);
                                occurrenceInCell = occurrenceInCell + occTemp;
                                if (findReplaceRegularExtended != null)
                                {
                                    // The editor replaces the selection; searchDown tells it the
                                    // search direction.
                                    findReplaceRegularExtended.ReplaceString(tempPos2, strFound.Length, strToReplace, searchDown);
                                }

                                // Keeps the search start on the same text after the edit. For
                                // example, a start at 20 with "abc" at 5 replaced by "abcdef"
                                // moves to 23, and a replacement overlapping the start moves the
                                // start to the replacement's start.
                                if (tempPos2.CurrentStringPosition + strFound.Length <= searchStartPosition.CurrentStringPosition)
                                {
                                    searchStartPosition.CurrentStringPosition += strToReplace.Length;
                                    searchStartPosition.CurrentStringPosition -= strFound.Length;
                                }
                                else if (
                                    tempPos2.CurrentStringPosition < searchStartPosition.CurrentStringPosition &&
                                    tempPos2.CurrentStringPosition + strFound.Length >
                                    searchStartPosition.CurrentStringPosition)
                                {
                                    searchStartPosition.CurrentStringPosition = tempPos2.CurrentStringPosition;
                                }

                                if (utahRedoUndo != null)
                                {
                                    Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.
                                        FinishUtahTransaction(utahRedoUndo, true);
                                }
                            }
                        }
                    }
                }

                if (searchDown)
                {
                    return HandleSearchDown(pattern, searchWholeWord, matchCase,
                        wildCard);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces every occurrence in the view and returns the count. It restarts from object 0
        /// without taking the editor's position, replaces whole cells and follows each with a
        /// search, and stops when a search finds nothing. Grid editors are written in batches whose
        /// success counts come back from the grid.
        /// </summary>
        internal int ReplaceAll(
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard)
        {
            inReplaceAll = true;
            int occurrenceInTheView = 0;
            startIndex = 0;
            // Clears any highlight and places the cursor on the first cell; ReplaceWholeCell
            // checks that cell for a match itself, so it may change nothing.
            HighLightString(0, 0, 0, 0);
            currentPosition = new SearchPosition(0, 0, 0);
            dataChanged = true;

            Cursor.Current = Cursors.WaitCursor;
            this.GetDataFromView(true, false);
            if (searchObjectArray == null ||
                    searchObjectArray.Length == 0)
            {
                inReplaceAll = false;
                return occurrenceInTheView;
            }

            if (String.IsNullOrEmpty(pattern))
            {
                inReplaceAll = false;
                return occurrenceInTheView;
            }

            // A non-zero length lets the loop start; a failed search sets it to 0 and ends the
            // loop.
            selectTextLen = 1;
            listToReplaceString.Clear();

            int occurrenceInCell;
            ArrayList listOfOccurrenceInCell = new ArrayList();
            int noOfFailedReplace = 0;

            while (currentPosition.CurrentObjectIndex >= 0 &&
                currentPosition.CurrentPropertyIndex >= 0 &&
                    currentPosition.CurrentStringPosition >= 0 && selectTextLen > 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                //for smart string grid
                if (findReplaceGrid != null && listToReplaceString.Count >= 50)
                {
                    IList listOfBool = findReplaceGrid.ReplaceList(listToReplaceString);
                    DoReplaceList(listOfBool, listOfOccurrenceInCell, ref occurrenceInTheView,
                            ref noOfFailedReplace);
                }

                object obj = searchObjectArray[currentPosition.CurrentObjectIndex - startIndex];

                if (findReplaceGeneral != null)
                {
                    GetPropertyNameKeyValues(obj.GetType());
                }

                string propertyName = string.Empty;

                if (searchPropertyNamesArray != null &&
                    currentPosition.CurrentPropertyIndex < searchPropertyNamesArray.Length)
                {
                    propertyName = searchPropertyNamesArray[currentPosition.CurrentPropertyIndex];
                }

                if (findReplaceBase.CanReplace(obj, currentPosition.CurrentPropertyIndex))
                {
                    // A cell already replaced in this run is only searched past, so a replacement
                    // that contains the pattern, such as "a" to "aa", is not replaced again.
                    if (objectToPropertyNamesBeenReplaced.ContainsKey(obj))
                    {
                        ArrayList propertyNamesBeenReplaced =
                                (ArrayList)objectToPropertyNamesBeenReplaced[obj];

                        if (propertyNamesBeenReplaced.Contains(propertyName))
                        {
                            HandleSearchDown(pattern, searchWholeWord, matchCase,
                                wildCard);
                        }
                        else
                        {
                            ReplaceWholeCell(pattern, replacingString,
                                searchWholeWord, matchCase, wildCard, true, out occurrenceInCell);
                            if (occurrenceInCell > 0)
                            {
                                listOfOccurrenceInCell.Add(occurrenceInCell);
                            }
                            propertyNamesBeenReplaced.Add(propertyName);
                        }
                    }
                    else
                    {
                        ReplaceWholeCell(pattern, replacingString,
                            searchWholeWord, matchCase, wildCard, true, out occurrenceInCell);
                        if (occurrenceInCell > 0)
                        {
                            listOfOccurrenceInCell.Add(occurrenceInCell);
                        }

                        if (objectToPropertyNamesBeenReplaced.ContainsKey(obj))
                        {
                            ((ArrayList)objectToPropertyNamesBeenReplaced[obj]).Add(propertyName);
                        }
                        else
                        {
                            ArrayList plist = new ArrayList();
                            plist.Add(propertyName);
                            objectToPropertyNamesBeenReplaced.Add(obj, plist);
                        }
                    }
                }
                else
                {
                    HandleSearchDown(pattern, searchWholeWord, matchCase,
                        wildCard);
                }
            }

            // The last grid batch is sent now; other editors already wrote each cell, so their
            // counts are just summed.
            if (findReplaceGrid != null)
            {
                IList resultOfListOfReplace = findReplaceGrid.ReplaceList(listToReplaceString);
                DoReplaceList(resultOfListOfReplace, listOfOccurrenceInCell,
                    ref occurrenceInTheView, ref noOfFailedReplace);
            }
            else
            {
                foreach (int i in listOfOccurrenceInCell)
                {
                    occurrenceInTheView += i;
                }
            }
            listToReplaceString.Clear();
            inReplaceAll = false;
            return occurrenceInTheView;
        }

        /// <summary>
        /// Counts successes and failures for one grid batch by pairing each returned flag with the
        /// occurrence count at the same index. For example flags true, false and counts 2, 1 add 2
        /// successes and 1 failure. If the lengths differ every occurrence counts as a success.
        /// </summary>
        private void
        DoReplaceList(
            IList listOfBool,
            ArrayList listOfOcc,
            ref int numberOfSuccess,
            ref int numberOfFail)
        {
            int rIndex = 0;
            ArrayList list = new ArrayList(listOfBool);

            if (list.Count != listOfOcc.Count)
            {
                foreach (int occurrence in listOfOcc)
                {
                    numberOfSuccess += occurrence;
                }
            }
            else
            {
                foreach (bool b in listOfBool)
                {
                    if (b)
                    {
                        numberOfSuccess += (int)listOfOcc[rIndex];
                    }
                    else
                    {
                        numberOfFail += (int)listOfOcc[rIndex];
                    }
                    rIndex++;
                }
            }
            listOfOcc.Clear();
            listToReplaceString.Clear();
        }

        /// <summary>
        /// Opens the output frame with a fresh result. A running search task is cancelled and
        /// awaited before the grid is cleared, so it does not write into the cleared grid; when
        /// objects are given, they are cross-referenced and shown collapsed.
        /// </summary>
        private void ShowObjectFindView(IHmiObject[] iHmiObjects, SearchOption searchOption)
        {
            if (findOutputFrame != null)
            {
                Cursor currentCursor =
                    Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    CreateOnDemandObjectFindView();
                    if (objectFindViewWithLabel.objectFindView != null &&
                        objectFindViewWithLabel.objectFindView.crossRefGridView != null &&
                        objectFindViewWithLabel.objectFindView.crossRefGridView.CrossRefObject != null)
                    {
                        objectFindViewWithLabel.objectFindView.StopSearchDueToCloseOfFrame();
                        if (objectFindViewWithLabel.objectFindView.objectFindOption != null
                            && objectFindViewWithLabel.objectFindView.objectFindOption.searchTask != null
                            && objectFindViewWithLabel.objectFindView.objectFindOption.searchTask.Status == TaskStatus.Running)
                        {
                            try
                            {
                                objectFindViewWithLabel.objectFindView.objectFindOption.searchThreadCancellationTokenSource.Cancel();
                                objectFindViewWithLabel.objectFindView.objectFindOption.searchTask.Wait();
                            }
                            catch (OutOfMemoryException)
                            {
                                throw;
                            }
                            catch (Exception ex)
                            {
                                HandleException(this, ex);
                            }
                        }

                        if (objectFindViewWithLabel.labelInfo != null)
                        {
                            objectFindViewWithLabel.labelInfo.Text = string.Empty;
                        }

                        objectFindViewWithLabel.objectFindView.crossRefGridView.Clear();
                        if (iHmiObjects != null)
                        {
                            objectFindViewWithLabel.objectFindView.crossRefGridView.
                                CrossRefObject.DoCrossReference(iHmiObjects);
                            objectFindViewWithLabel.objectFindView.crossRefGridView.CollapseAll();
                        }
                    }
                    objectFindViewWithLabel.Refresh();
                    findOutputFrame.Visible = true;
                }
                finally
                {
                    Cursor.Current = currentCursor;
                }
            }
        }

        /// <summary>
        /// Folders of a kind other than Other are shown under the localized name that their
        /// manager's resources hold for the folder name; a missing resource is logged and the plain
        /// folder name is used.
        /// </summary>
        private string GetDisplayNameForFolder(IHmiFolder folder)
        {
            string displayName = string.Empty;

            IHmiObjectManagerResources resourceManager = null;

            if (folder != null)
            {
                resourceManager = ManagerHost[folder.SourceHmiType] as IHmiObjectManagerResources;

                if (resourceManager != null && folder.FolderType != FolderTypes.Other)
                {
                    try
                    {
                        displayName = resourceManager.GetString(folder.Name);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (MissingManifestResourceException exc)
                    {
                        HandleException(
                            System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Name + ":" +
                                    System.Reflection.MethodBase.GetCurrentMethod().Name, this, exc);
                    }
                }
            }

            if (!String.IsNullOrEmpty(displayName))
            {
                return displayName;
            }

            return folder.Name;
        }

        /// <summary>
        /// Starts the rewire wizard. It collects the objects behind the current selection, builds a
        /// short label from their names and hands both to the second Rewire overload, which shows
        /// the dialog and performs the rewiring.
        /// </summary>
        private void Rewire()
        {
            Cursor currentCursor =
                Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                rewireViewWithLabel = new RewireViewWithLabel(Context, this);
                previewGridView = new PreviewGridView(Context, this, rewireViewWithLabel.rewireView.CrossRefGridView.CrossRefObject.ProtoTypeObject);

                if (progressService == null)
                {
                    progressService = Context.Parent.GetService(typeof(IProgressDialogService))
                            as IProgressDialogService;
                }
                if (progressService != null)
                {
                    // The progress bar runs over 10 steps: 1 and 2 here, 3 for child lookups, 4 to
                    // 9 for cross-referencing, and 10 when results are displayed.
                    progressService.Create(internalNameProgressBar, rewireProgressFrameText);
                    progressService.Init(internalNameProgressBar, 10);
                    progressService.Update(internalNameProgressBar, 1, strFindSelectedObj);
                }

                try
                {
                    globalFocusService =
                        Context.GetService(typeof(IGlobalFocusService)) as IGlobalFocusService;
                    IHmiObject primarySelection = globalFocusService.PrimarySelection as IHmiObject;
                    ICollection selectedComponents = globalFocusService.GetSelectedComponents();

                    ArrayList objectList = new ArrayList();
                    StringBuilder selectedObjectSb = new StringBuilder();

                    if (progressService != null)
                    {
                        progressService.Update(internalNameProgressBar, 2, strFindChildrenObj);
                    }

                    // Multiple selected components take priority; otherwise the primary selection
                    // alone is used.
                    if (selectedComponents != null && selectedComponents.Count > 0)
                    {
                        IEnumerator iEnum = selectedComponents.GetEnumerator();
                        if (iEnum != null)
                        {
                            iEnum.Reset();
                            while (iEnum.MoveNext())
                            {
                                object o = iEnum.Current;
                                HandleOneObject(o, objectList, selectedObjectSb);
                            }
                        }
                    }
                    else
                    {
                        HandleOneObject(primarySelection, objectList, selectedObjectSb);
                    }

                    string rewireInfoText = string.Empty;
                    if (objectList.Count > 0)
                    {
                        MultiLanguageString mlStrRewireInfo = new MultiLanguageString(
                                                "strRewireInfo", typeof(FindReplaceSnapIn),
                                                selectedObjectSb.ToString());
                        if (mlStrRewireInfo != null)
                        {
                            rewireInfoText = mlStrRewireInfo.ToString();
                        }
                    }
                    else
                    {
                        rewireInfoText = GetMultiLanguageString("strNoObjectToRewire");
                    }
                    Rewire(objectList, rewireInfoText, currentCursor);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    // On failure the exception is logged and the progress bar closed, but only
                    // when a progress service exists.
                    if (progressService != null)
                    {
                        HandleException("Rewire", this, exc);
                        progressService.Close(internalNameProgressBar);
                    }
                }
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        private void OnRewireFindObjectsProgress(object source,
            FindChildObjectsProgressEventArgs eventArgs)
        {
            if (progressService != null)
            {
                progressService.Update(internalNameProgressBar,
                        3, eventArgs.StringFindingChildren);
            }
        }

        /// <summary>
        /// Maps percentage to steps 4 to 9; for example 60% gives 60 / 20 + 4 = 7, and 100% gives
        /// 9.
        /// </summary>
        private void OnCrossReferenceProgress(object source,
            CrossReferenceProgressEventArgs eventArgs)
        {
            if (progressService != null)
            {
                MultiLanguageString mlStringDoCrossReference = new MultiLanguageString("strDoCrossReference",
                        typeof(FindReplaceSnapIn), eventArgs.Percentage.ToString() + "%");
                progressService.Update(internalNameProgressBar,
                        eventArgs.Percentage / 20 + 4, mlStringDoCrossReference.ToString());
            }
        }

        /// <summary>
        /// Turns one selected item into objects to rewire. A folder yields all objects inside it, a
        /// screen yields its screen items rather than itself, another object yields its base
        /// object, and a screen item view yields its site's object; each item's name is added to
        /// the label.
        /// </summary>
        private void
        HandleOneObject(object o,
            ArrayList objectList, StringBuilder selectedObjectSb)
        {
            if (o is IHmiFolder)
            {
                rewireViewWithLabel.rewireView.crossRefGridView.FindChildObjectsProgress +=
                    new FindChildObjectsProgressEventHandler(OnRewireFindObjectsProgress);
                if (o is IHmiFolder)
                {
                    rewireViewWithLabel.rewireView.crossRefGridView.GetHmiObjectsInFolder((IHmiFolder)o, objectList);

                    AddObjectNameStringToStringBuilder(selectedObjectSb, GetDisplayNameForFolder((IHmiFolder)o));
                }
            }

            else if (o is IHmiObject)
            {
                IHmiObject ihmiObject = o as IHmiObject;

                if (ihmiObject.BaseHmiObject.HmiType == TypeResolver.Screen)
                {
                    IHmiScreen screen = ihmiObject.BaseHmiObject as IHmiScreen;
                    IHmiObjects handleManager = ManagerHost[TypeResolver.ScreenItem];

                    foreach (ArrayList screenItems in screen.HmiScreenItems)
                    {
                        if (screenItems.Count > 0)
                        {
                            foreach (Guid hmiGuid in screenItems)
                            {
                                if (handleManager != null)
                                {
                                    IHmiObject screenItem = handleManager.GetHmiObject(hmiGuid);
                                    objectList.Add(screenItem.BaseHmiObject);
                                }
                            }
                        }
                    }
                }
                else
                {
                    objectList.Add(ihmiObject.BaseHmiObject);
                }
                AddObjectNameStringToStringBuilder(selectedObjectSb, ihmiObject.BaseHmiObject.Name);
            }
            else
            {
                IScreenItemView sIView = o as IScreenItemView;
                if (sIView != null)
                {
                    IUtahSite iUtahSite = sIView.Site as IUtahSite;
                    if (iUtahSite != null && iUtahSite.HmiObject != null)
                    {
                        objectList.Add(iUtahSite.HmiObject.BaseHmiObject);
                        AddObjectNameStringToStringBuilder(selectedObjectSb, iUtahSite.HmiObject.BaseHmiObject.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a short comma-separated label. Names are added while it is under 20 characters,
        /// then "..." is appended once and later names are ignored. For example "Screen_1,Screen_2"
        /// (17) becomes "Screen_1,Screen_2,Tag_1", and the next call adds "...".
        /// </summary>
        private void
        AddObjectNameStringToStringBuilder(StringBuilder selectedObjectSb, string objectNameString)
        {
            if (!selectedObjectSb.ToString().EndsWith("..."))
            {
                if (selectedObjectSb.Length < 20)
                {
                    if (selectedObjectSb.Length != 0)
                    {
                        selectedObjectSb.Append(",");
                    }
                    selectedObjectSb.Append(objectNameString);
                }
                else
                {
                    selectedObjectSb.Append("...");
                }
            }
        }

        /// <summary>
        /// Sets up and shows the wizard, then on OK or Yes rewires all changed items inside one
        /// undo transaction with UI command updates frozen. Size and location are saved and the
        /// wizard objects disposed whichever button was pressed.
        /// </summary>
        private void Rewire(ArrayList objectList, string rewireInfoText,
            Cursor currentCursor)
        {

            rewireWizard = new WizardDialog();
            wizardDialog = (IWizardDialog)rewireWizard;
            wizardDialog.ForceMinSize = (DEFAULT_SIZE);
            ICustomizationService custSrv =
                Context.GetService(typeof(ICustomizationService)) as ICustomizationService;
            // Saved size, location and split position are restored, and the pages, title and
            // buttons are set, only when the customization service is available.
            if (custSrv != null)
            {
                System.Drawing.Size size;
                object settingValue = custSrv.GetSetting(CustomizationTypes.User,
                    "RewireDialogSize");
                if (settingValue != null)
                {
                    size = (System.Drawing.Size)settingValue;
                }
                else
                {
                    size = DEFAULT_SIZE;
                }

                System.Drawing.Point loc;
                settingValue = custSrv.GetSetting(CustomizationTypes.User,
                    "RewireDialogLocation");
                if (settingValue != null)
                {
                    loc = (System.Drawing.Point)settingValue;
                }
                else
                {
                    loc = new System.Drawing.Point(0, 0);
                }
                rewireViewWithLabel.Size = size;
                rewireWizard.Location = loc;
                settingValue = custSrv.GetSetting(CustomizationTypes.User,
                    "SplitPosition");
                if (settingValue != null)
                {
                    rewireViewWithLabel.rewireView.SplitPosition = (int)settingValue;
                }

                wizardDialog.Add(new System.Windows.Forms.Control[] { rewireViewWithLabel, previewGridView });
                wizardDialog.Title = strRewireWizard;
                wizardDialog.AutoTestInfo = "REWIRE_WIZARD";

                wizardDialog.Style = DialogStyle.Normal;
                wizardDialog.Buttons = DialogButtons.NoCancelHelpEnabled | DialogButtons.Back | DialogButtons.NoHelpVisible;
            }

            rewireViewWithLabel.labelInfo.Text = rewireInfoText;
            rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.SelectedHmiObjectList.Clear();
            //otherwise rewire/replace will show error message
            rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.IsSorted = false;

            // The grid is told which objects were selected by their handles, so its
            // cross-references start from them.
            foreach (IHmiObject hmiObject in objectList)
            {
                rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.SelectedHmiObjectList.Add(
                    hmiObject.Handle);
            }

            if (progressService != null)
            {
                progressService.Update(internalNameProgressBar,
                       4, strFindForwardReference);
            }
            // Collects the referenced tags that are used elsewhere; these are what the wizard
            // offers for rewiring.
            ArrayList listOfTagObjects = new ArrayList();
            FindForwardReference(objectList, listOfTagObjects);
            if (rewireViewWithLabel != null &&
                    rewireViewWithLabel.rewireView != null &&
                    rewireViewWithLabel.rewireView.crossRefGridView != null &&
                    rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject != null)
            {
                rewireViewWithLabel.rewireView.crossRefGridView.Clear();

                rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.CrossReferenceProgress +=
                    new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);

                rewireViewWithLabel.rewireView.ShowResult(listOfTagObjects);
                if (progressService != null)
                {
                    progressService.Update(internalNameProgressBar,
                         10, strDisplayResult);
                }
                if (progressService != null)
                {
                    progressService.Close(internalNameProgressBar);
                }
            }

            Cursor.Current = currentCursor;
            if (rewireWizard != null)
            {
                //load the wizard panels
                DialogResult result = wizardDialog.Show();

                if (result == DialogResult.OK ||
                    result == DialogResult.Yes)
                {
                    //Open the editor with the first children of the first selected object
                    foreach (CrossRefChildItem child in rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.RewiredChildItems)
                    {
                        // Opens an editor on the first child whose rewire target differs from its
                        // current parent.
                        if (child.RewireTo != child.Parent.HmiObjectHandle)
                        {
                            CrossRefGridView.EditHmiObject(child.HmiObjectHandle.GetHmiObject(Context), Context, rewireViewWithLabel);
                            break;
                        }
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    SuspendUpdateUi();
                    try
                    {
                        ITransactionHost host = GetTransactionHost();
                        if (host != null)
                        {
                            // All RewireNow calls share one transaction, so one undo reverts the
                            // whole rewire.
                            if (rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.RewiredChildItems.Count >
                                0)
                            {
                                using (Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction utahRedoUndo =
                                    Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.CreateTransaction(
                                    this.strRewire, host))
                                {
                                    utahRedoUndo.CommitOnDispose = true;
                                    foreach (CrossRefChildItem crossRefChildItem in
                                        rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.RewiredChildItems)
                                    {
                                        crossRefChildItem.RewireNow();
                                    }

                                    Siemens.Welrator.Hmi.Utah.Common.Services.UtahTransaction.
                                        FinishUtahTransaction(utahRedoUndo, true);
                                }
                            }
                        }

                        if (custSrv != null)
                        {
                            custSrv.SaveSetting(CustomizationTypes.User,
                                "RewireDialogSize", rewireViewWithLabel.Size);
                            custSrv.SaveSetting(CustomizationTypes.User,
                                "RewireDialogLocation", rewireWizard.Location);
                        }
                        // Progress handlers are removed before the views that raise them are
                        // disposed.
                        rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.CrossReferenceProgress -=
                            new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);
                        rewireViewWithLabel.rewireView.crossRefGridView.FindChildObjectsProgress -=
                            new FindChildObjectsProgressEventHandler(OnRewireFindObjectsProgress);

                        wizardDialog = null;
                        rewireWizard.Dispose(); rewireWizard = null;
                        rewireViewWithLabel.Dispose(); rewireViewWithLabel = null;
                        previewGridView.Dispose(); previewGridView = null;
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        HandleException("Rewire", this, ex);
                        ShowMessage(strRewire, ex.Message);
                    }
                    finally
                    {
                        Cursor.Current = currentCursor;
                        ResumeUpdateUi();
                    }
                }
                else
                {
                    wizardDialog = null;
                    rewireWizard.Dispose(); rewireWizard = null;
                    rewireViewWithLabel.Dispose(); rewireViewWithLabel = null;
                    previewGridView.Dispose(); previewGridView = null;
                }
            }
        }

        protected void
        SuspendUpdateUi()
        {
            Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler.FreezeCommandUpdateUI();
        }

        protected void
        ResumeUpdateUi()
        {
            Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler.UnFreezeCommandUpdateUI();
        }

        /// <summary>
        /// For each object, tags with back references are collected directly, along with their
        /// child tags that have back references. Every object is then searched for the tags it
        /// references through the single-object overload.
        /// </summary>
        internal void
        FindForwardReference(ArrayList listOfObjectsToForwardRef, ArrayList listOfTagObjects)
        {
            if (listOfObjectsToForwardRef == null)
            {
                return;
            }
            foreach (IHmiObject hmiObj in listOfObjectsToForwardRef)
            {
                if (hmiObj.HmiType == TypeResolver.Tag)
                {
                    if (hmiObj.BackReferences.Count > 0)
                    {
                        listOfTagObjects.Add(hmiObj);
                    }

                    IHmiObjects tagHmiObjects = ManagerHost[TypeResolver.Tag];

                    if (tagHmiObjects != null)
                    {
                        using (IHmiObjectCollection list =
                                tagHmiObjects.GetHmiObjectCollection(null,
                                hmiObj.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject obj in list)
                            {
                                if (obj.BackReferences.Count > 0)
                                {
                                    listOfTagObjects.Add(obj.BaseHmiObject);
                                }
                            }
                        }
                    }
                }

                this.FindForwardReference(hmiObj, listOfTagObjects);
            }
        }

        /// <summary>
        /// For a recipe handle, each of the recipe's entries is searched for referenced tags; any
        /// other value is ignored.
        /// </summary>
        private void FindRecipeReference(
            object o,
            ArrayList listOfTagObjects)
        {
            if (o.GetType() == typeof(HmiObjectHandle))
            {
                HmiObjectHandle handle = (HmiObjectHandle)o;
                if (handle.HmiType == TypeResolver.Recipe)
                {
                    IHmiObject recipeObject = handle.GetHmiBaseObject(this.Context);

                    IHmiObjects handleManager = ManagerHost[TypeResolver.RecipeEntry];

                    if (handleManager != null)
                    {
                        IHmiObjectCollection list =
                            handleManager.GetHmiObjectCollection(null,
                                recipeObject.BaseHmiObject.Handle, "Name ASC");

                        foreach (IHmiObject recipeEntry in list)
                        {
                            this.FindForwardReference(recipeEntry.BaseHmiObject, listOfTagObjects);
                        }
                        list.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Collects referenced tags by object kind. Screens recurse into their screen items; screen
        /// items cover their dynamics, properties, recipe and control children; event scripts cover
        /// their function parameters; anything else covers its cross-reference properties.
        /// </summary>
        private void FindForwardReference(IHmiObject hmiObject,
                ArrayList listOfTagObjects)
        {
            if (hmiObject == null || hmiObject.BaseHmiObject == null)
            {
                return;
            }

            if (hmiObject.BaseHmiObject.HmiType == TypeResolver.Screen)
            {
                Siemens.Welrator.Hmi.Utah.GraphX.IHmiScreen hmiScreen = hmiObject.BaseHmiObject as Siemens.Welrator.Hmi.Utah.GraphX.IHmiScreen;

                IHmiObjects handleManager = ManagerHost[TypeResolver.ScreenItem];

                foreach (ArrayList screenItems in hmiScreen.HmiScreenItems)
                {
                    if (screenItems.Count > 0)
                    {
                        foreach (Guid hmiGuid in screenItems)
                        {
                            IHmiObject screenItem = handleManager.GetHmiObject(hmiGuid);

                            if (screenItem != null)
                            {
                                this.FindForwardReference(screenItem.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }
                }
            }
            else if (hmiObject.BaseHmiObject.HmiType == TypeResolver.ScreenItem)
            {
                IHmiObjectReferences forwardReferences = hmiObject.ForwardReferences;

                if (forwardReferences != null)
                {
                    // Dynamics attached to the screen item are searched first, without prototypes.
                    IList refObjList = forwardReferences.GetReferencingObjects(
                                TypeResolver.Dynamic.FullName,
                                    Siemens.Welrator.Hmi.Utah.Common.Base.MemberSelector.NoPrototypes, true);

                    if (refObjList != null)
                    {
                        for (int i = 0; i < refObjList.Count; i++)
                        {
                            IHmiObject dynamicObject = refObjList[i] as IHmiObject;
                            this.FindForwardReference(dynamicObject, listOfTagObjects);
                        }
                    }
                }

                // The extended property table is read first; the plain table below skips names the
                // extended one contains so that no property is counted twice.
                IPropertyTableEx propTable = hmiObject.BaseHmiObject as IPropertyTableEx;

                if (propTable != null)
                {
                    string[] propertyNames = new string[propTable.Names.Count];
                    propTable.Names.CopyTo(propertyNames, 0);
                    object recipe = propTable["Recipe"];
                    //for finding the recipe/recipeentry reference
                    if (recipe != null)
                    {
                        FindRecipeReference(recipe, listOfTagObjects);
                    }

                    foreach (string propertyName in propertyNames)
                    {
                        object value = propTable[propertyName];
                        // check if value is a hmiobject

                        this.CheckForTextHandlesAndTags(value, listOfTagObjects);
                    }
                }

                IPropertyTable propertyTable =
                    hmiObject.BaseHmiObject as IPropertyTable;

                if (propertyTable != null)
                {
                    string[] propertyNames = new string[propertyTable.Names.Count];
                    propertyTable.Names.CopyTo(propertyNames, 0);

                    object recipe = propertyTable["Recipe"];
                    //make sure no multiple counting
                    if (recipe != null && !propTable.Contains("Recipe"))
                    {
                        //for finding the recipe/recipeentry reference
                        FindRecipeReference(recipe, listOfTagObjects);
                    }

                    foreach (string propertyName in propertyNames)
                    {
                        //make sure no multiple counting
                        if (!propTable.Contains(propertyName))
                        {
                            object value = propertyTable[propertyName];
                            // check if value is a hmiobject

                            this.CheckForTextHandlesAndTags(value, listOfTagObjects);
                        }
                    }
                }

                // Handling the child objects of Controls
                if (hmiObject.BaseHmiObject.SubType == TypeResolver.TrendView)
                {
                    IHmiObjects handleManager = ManagerHost[TypeResolver.Curve];

                    if (handleManager != null)
                    {
                        using (IHmiObjectCollection list =
                                    handleManager.GetHmiObjectCollection(null,
                                        hmiObject.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject childObject in list)
                            {
                                this.FindForwardReference(childObject.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }
                }

                // Handling the child objects of Controls
                if (hmiObject.BaseHmiObject.SubType == TypeResolver.HmiXYTrendView)
                {
                    IHmiObjects handleManager = ManagerHost[TypeResolver.XYCurve];

                    if (handleManager != null)
                    {
                        using (IHmiObjectCollection list =
                                    handleManager.GetHmiObjectCollection(null,
                                        hmiObject.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject childObject in list)
                            {
                                this.FindForwardReference(childObject.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }

                    handleManager = ManagerHost[TypeResolver.YValueAxis];

                    if (handleManager != null)
                    {
                        using (IHmiObjectCollection list =
                                    handleManager.GetHmiObjectCollection(null,
                                        hmiObject.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject childObject in list)
                            {
                                this.FindForwardReference(childObject.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }
                }

                // Handling the child objects of Controls
                if (hmiObject.BaseHmiObject.SubType == TypeResolver.TableView ||
                    hmiObject.BaseHmiObject.SubType == TypeResolver.WebTableView)
                {
                    IHmiObjects handleManager = ManagerHost[TypeResolver.TableColumn];

                    if (handleManager != null)
                    {
                        using (IHmiObjectCollection list =
                                    handleManager.GetHmiObjectCollection(null,
                                        hmiObject.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject childObject in list)
                            {
                                this.FindForwardReference(childObject.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }
                }
                else if (hmiObject.BaseHmiObject.SubType == TypeResolver.GraphXGroup ||
                    hmiObject.BaseHmiObject.SubType == TypeResolver.WebGraphXGroup)
                {
                    IHmiObjects handleManager = ManagerHost[TypeResolver.ScreenItem];

                    if (handleManager != null)
                    {
                        using (IHmiObjectCollection list =
                                    handleManager.GetHmiObjectCollection(null,
                                        hmiObject.BaseHmiObject.Handle, "Name ASC"))
                        {
                            foreach (IHmiObject childObject in list)
                            {
                                this.FindForwardReference(childObject.BaseHmiObject, listOfTagObjects);
                            }
                        }
                    }
                }
            }
            else if (
                hmiObject.HmiType == TypeResolver.Dynamic
                && hmiObject.SubType.FullName == "Siemens.Welrator.Hmi.Utah.Dynamics.EventScript"
            )
            {
                // handle find references as part of functions
                IHmiObjects functionListObjects = ManagerHost[TypeResolver.FunctionList];
                if (functionListObjects != null)
                {
                    IHmiObjectCollection funcList = functionListObjects.GetHmiObjectCollection(null,
                            hmiObject.BaseHmiObject.Handle, "Name ASC");

                    foreach (IHmiObject func in funcList)
                    {
                        IHmiObjects functionListEntryObjects = ManagerHost[TypeResolver.FunctionListEntry];
                        if (functionListEntryObjects != null)
                        {
                            IHmiObjectCollection funcListEntryList = functionListEntryObjects.GetHmiObjectCollection(
                                    null, func.BaseHmiObject.Handle, "Name ASC");
                            foreach (IHmiObject funcListEntry in funcListEntryList)
                            {
                                IHmiObjects parameterInstanceObjects = ManagerHost[TypeResolver.ParameterInstance];
                                if (parameterInstanceObjects != null)
                                {
                                    IHmiObjectCollection parameterList = parameterInstanceObjects.GetHmiObjectCollection(
                                            null, funcListEntry.BaseHmiObject.Handle, "Name ASC");
                                    foreach (IHmiObject parameter in parameterList)
                                    {
                                        this.FindForwardReference(parameter, listOfTagObjects);
                                    }
                                    parameterList.Dispose();
                                }
                            }
                            funcListEntryList.Dispose();
                        }
                    }
                    funcList.Dispose();
                }
            }
            else
            {
                // Only the properties registered as cross-reference properties for the type are
                // read. A property whose getter throws anything but out-of-memory is skipped.
                foreach (string propName in Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.GetXRefPropertiesForType(hmiObject.HmiType))
                {
                    System.ComponentModel.PropertyDescriptor prop =
                        System.ComponentModel.TypeDescriptor.GetProperties(hmiObject)[propName];

                    object val = null;
                    if (prop != null)
                    {
                        try
                        {
                            // Hotfix PROJ-21115 - Exception when searching tags
                            // This is caused by a missing / changed file / screen.
                            // As file / screen don't exist any more, they don't have to be searched, continue here anyway
                            val = prop.GetValue(hmiObject);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                    }

                    this.CheckForTextHandlesAndTags(val, listOfTagObjects);
                }
            }
        }

        /// <summary>
        /// A text handle is expanded to the objects its formatted text references; any other value,
        /// including non-text handles and handle arrays, is passed on as it is.
        /// </summary>
        private void
        CheckForTextHandlesAndTags(object obj, System.Collections.ArrayList listOfTagObjects)
        {
            if (obj != null)
            {
                if (obj.GetType() == typeof(HmiObjectHandle))
                {
                    HmiObjectHandle textHandle = (HmiObjectHandle)obj;
                    if (!textHandle.IsEmpty)
                    {
                        if (TypeResolver.IsTextObject(textHandle.HmiType))
                        {
                            IFormattedBaseText formattedText = (IFormattedBaseText)((IHmiText)textHandle.GetHmiBaseObject(this.Context));
                            foreach (object refObj in formattedText.ReferencedHmiObjects)
                            {
                                this.AddObjectToListIfItsTag(refObj, listOfTagObjects);
                            }
                        }
                        else
                        {
                            this.AddObjectToListIfItsTag(obj,
                                listOfTagObjects);
                        }
                    }
                }
                else
                {
                    this.AddObjectToListIfItsTag(obj,
                        listOfTagObjects);
                }
            }
        }

        /// <summary>
        /// Adds tags from a single handle or a handle array, keeping only tags that are used
        /// elsewhere (back references) and not yet in the list; other values are ignored.
        /// </summary>
        private void
        AddObjectToListIfItsTag(object obj, System.Collections.ArrayList listOfTagObjects)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.GetType() == typeof(HmiObjectHandle))
            {
                HmiObjectHandle handle = (HmiObjectHandle)obj;
                if (handle.HmiType == TypeResolver.Tag)
                {
                    IHmiObject foundObj = handle.GetHmiBaseObject(this.Context);

                    if (foundObj != null && foundObj.BackReferences.Count > 0 &&
                            !listOfTagObjects.Contains(foundObj))
                    {
                        listOfTagObjects.Add(foundObj);
                    }
                }
            }
            else if (obj.GetType() == typeof(HmiObjectHandle[]))
            {
                HmiObjectHandle[] handles = (HmiObjectHandle[])obj;
                for (int i = 0; i < handles.GetLength(0); i++)
                {
                    HmiObjectHandle handle = handles[i];

                    if (handle.HmiType == TypeResolver.Tag)
                    {
                        IHmiObject foundObj = handle.GetHmiBaseObject(this.Context);

                        if (foundObj != null && foundObj.BackReferences.Count > 0 &&
                                !listOfTagObjects.Contains(foundObj))
                        {
                            listOfTagObjects.Add(foundObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as one selected item is a project or device folder or has a
        /// cross-referenceable type; with no multiple selection the primary selection is checked
        /// the same way.
        /// </summary>
        private bool
        AreFocusObjectsRewireable()
        {
            ICollection globalSelectionServiceResults = null;
            IHmiObject primarySelection = null;

            globalFocusService =
                                Context.GetService(typeof(IGlobalFocusService)) as IGlobalFocusService;

            if (globalFocusService != null)
            {
                primarySelection = globalFocusService.PrimarySelection as IHmiObject;

                globalSelectionServiceResults = globalFocusService.GetSelectedComponents();

                if (globalSelectionServiceResults != null && globalSelectionServiceResults.Count > 0)
                {
                    IEnumerator itor = globalSelectionServiceResults.GetEnumerator();

                    if (itor != null)
                    {
                        itor.Reset();

                        while (itor.MoveNext())
                        {
                            if (itor.Current is IHmiFolder)
                            {
                                IHmiFolder proxyFolder =
                                    itor.Current as IHmiFolder;

                                if (proxyFolder.SourceHmiType == TypeResolver.Project
                                    || proxyFolder.SourceHmiType == TypeResolver.Device)
                                {
                                    return true;
                                }

                                if (CrossRefObject.IsCrossReferenceableType(proxyFolder.SourceHmiType, Context) == true)
                                {
                                    return true;
                                }
                            }
                            else if (itor.Current is IHmiObject)
                            {
                                if (CrossRefObject.IsCrossReferenceableType(
                                        ((IHmiObject)itor.Current).BaseHmiObject.HmiType
                                        , Context) == true)
                                {
                                    return true;
                                }
                            }
                            else if (itor.Current is Siemens.Welrator.Hmi.Utah.GraphX.IScreenItemView)
                            {
                                IUtahSite site =
                                    ((Siemens.Welrator.Hmi.Utah.GraphX.IScreenItemView)itor.Current).Site
                                    as IUtahSite;

                                if (site != null)
                                {
                                    if (site.HmiObject != null)
                                    {
                                        if (CrossRefObject.IsCrossReferenceableType(site.HmiObject.BaseHmiObject.HmiType,
                                            Context) == true)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (primarySelection is Siemens.Welrator.Hmi.Utah.Project.IHmiFolder)
                {
                    Siemens.Welrator.Hmi.Utah.Project.IHmiFolder proxyFolder =
                        primarySelection as Siemens.Welrator.Hmi.Utah.Project.IHmiFolder;

                    if (proxyFolder.SourceHmiType == TypeResolver.Project
                        || proxyFolder.SourceHmiType == TypeResolver.Device)
                    {
                        return true;
                    }

                    if (CrossRefObject.IsCrossReferenceableType(proxyFolder.SourceHmiType, Context) == true)
                    {
                        return true;
                    }
                }
                else if (primarySelection != null &&
                    CrossRefObject.IsCrossReferenceableType(primarySelection.BaseHmiObject.HmiType,
                    Context) == true)
                {
                    return true;
                }
            }

            return false;
        }

        #region ErrorHandling
        /// <summary>
        /// Logs the exception with its caller through the error service.
        /// </summary>
        static internal void HandleException(string functionName, object caller, Exception ex)
        {
            ErrorService.AddMessageToLogFile(caller, ex);
        }

        static internal void HandleException(object caller, Exception ex)
        {
            ErrorService.AddMessageToLogFile(caller, ex);
        }

        internal ISnapInHost theSnapInHost
        {
            get { return SnapInHost; }
        }

        internal IContext theContext
        {
            get { return Context; }
        }
        #endregion

        /// <summary>
        /// Shown only when a current view exists, with its control as the owner; otherwise nothing
        /// is displayed.
        /// </summary>
        internal void
        ShowMessage(
            string caption,
            string message)
        {
            IUIErrorService errService =
                Context.GetService(typeof(IUIErrorService)) as IUIErrorService;

            if (errService != null && currentView != null)
            {
                errService.DisplayErrorMessage(currentView.Control, MessageBoxButtons.OK,
                    UIErrorServiceLevel.Notification, caption, message);
            }
        }

        /// <summary>
        /// Ensures the window holds data before a search or replace and returns false when the view
        /// has none. Outside ReplaceAll on grids, the cursor is taken from the editor's reported
        /// start so the next search starts from the editor's current position; a pending wrap reset
        /// keeps the cursor.
        /// </summary>
        internal bool
        CheckForData(bool nextData)
        {
            if (!inReplaceAll || findReplaceGrid == null)
            {
                if (!needResetCurrentPosition)
                {
                    currentPosition = findReplaceBase.SearchStartPosition;
                }
            }

            findReplaceRegularExtended = findReplaceBase as IFindReplaceRegularExtended;

            if (findReplaceRegularExtended != null)
            {
                selectTextLen = findReplaceRegularExtended.SelectedTextLength;
            }

            // A cursor outside the loaded window forces a reload around it.
            if (currentPosition.CurrentObjectIndex < startIndex ||
                    currentPosition.CurrentObjectIndex > endIndex)
            {
                dataChanged = true;
            }

            if (searchObjectArray == null ||
                    searchObjectArray.GetLength(0) == 0 || dataChanged)
            {
                // ReplaceAll on grids keeps its own cursor, so the reload does not take the
                // editor's position.
                if (inReplaceAll && findReplaceGrid != null)
                {
                    this.GetDataFromView(nextData, false);
                }
                else
                {
                    this.GetDataFromView(nextData, true);
                }

                if (searchObjectArray == null ||
                        searchObjectArray.GetLength(0) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads objects and property arrays from the bound editor by trying the extended, regular,
        /// grid and general interfaces in that order. The first two deliver every object at once;
        /// grid and general editors deliver a page starting at the cursor (forward) or ending at it
        /// (backward).
        /// </summary>
        private void
        GetDataFromView(bool next, bool getPosition)
        {
            if (findReplaceBase != null)
            {
                if (getPosition)
                {
                    currentPosition = findReplaceBase.SearchStartPosition;

                    // The first load after a reset records where this search began, for the wrap
                    // checks.
                    if (needResetSearchStartPosition)
                    {
                        searchStartPosition = currentPosition;
                        needResetSearchStartPosition = false;
                    }
                    if (needResetCurrentPosition)
                    {
                        // After a wrap the search restarts at object 0 with property -1, so
                        // SearchDown begins at property 0.
                        currentPosition = new SearchPosition(0, -1, 0);
                        needResetCurrentPosition = false;
                    }
                }
            }

            findReplaceRegularExtended = findReplaceBase as IFindReplaceRegularExtended;

            if (findReplaceRegularExtended != null)
            {
                searchObjectArray = findReplaceRegularExtended.GetSearchObjects();
                searchPropertyNamesArray = findReplaceRegularExtended.GetPropertyNames();
                // The whole list is one window: start 0, end at the last index, total equal to its
                // length; an empty array gives endIndex -1 and total 0.
                startIndex = 0;
                if (searchObjectArray != null)
                {
                    endIndex = searchObjectArray.Length - 1;
                }
                else
                {
                    endIndex = startIndex;
                }
                total = (searchObjectArray != null) ? searchObjectArray.Length : 0;

                if (!attachedToDataChangeEvent)
                {
                    findReplaceRegularExtended.DataChanged += new EventHandler(OnDataChanged);
                    attachedToDataChangeEvent = true;
                }
            }
            else
            {
                findReplaceRegular = findReplaceBase as IFindReplaceRegular;

                if (findReplaceRegular != null)
                {
                    searchObjectArray = findReplaceRegular.GetSearchObjects();
                    searchPropertyNamesArray = findReplaceRegular.GetPropertyNames();
                    startIndex = 0;

                    if (searchObjectArray != null)
                    {
                        endIndex = searchObjectArray.Length - 1;
                    }
                    else
                    {
                        endIndex = startIndex;
                    }

                    total = 0;

                    if (searchObjectArray != null)
                    {
                        total = searchObjectArray.Length;
                    }

                    if (!attachedToDataChangeEvent)
                    {
                        findReplaceRegular.DataChanged +=
                            new EventHandler(OnDataChanged);

                        attachedToDataChangeEvent = true;
                    }
                }
                else
                {
                    findReplaceGrid = findReplaceBase as IFindReplaceGrid;
                    if (findReplaceGrid != null)
                    {
                        searchPropertyNamesArray =
                            findReplaceGrid.GetPropertyNames();
                        searchKeyValuesArray = findReplaceGrid.GetKeyValues();
                        searchColumnIDsArray =
                            findReplaceGrid.GetColumnIdentifiers();
                        total = findReplaceGrid.TotalObjectCount;

                        if (total > 0)
                        {
                            // A forward page starts at the cursor. For example, total 1000 and
                            // cursor 250 give startIndex 250, and a page of 100 objects gives
                            // endIndex 349.
                            if (next)
                            {
                                if (currentPosition.CurrentObjectIndex >= 0)
                                {
                                    startIndex = currentPosition.CurrentObjectIndex;
                                }
                                else
                                {
                                    startIndex = 0;
                                }
                                searchObjectArray =
                                    findReplaceGrid.GetSearchObjects(startIndex, next);
                                if (searchObjectArray != null)
                                {
                                    endIndex = startIndex + searchObjectArray.Length - 1;
                                }
                                else
                                {
                                    endIndex = startIndex;
                                }
                            }
                            else
                            {
                                // A backward page ends at the cursor, or at the last object when
                                // there is none, and startIndex is worked out from the page
                                // length.
                                if (currentPosition.CurrentObjectIndex >= 0)
                                {
                                    endIndex = currentPosition.CurrentObjectIndex;
                                }
                                else
                                {
                                    endIndex = (total - 1);
                                }
                                searchObjectArray =
                                    findReplaceGrid.GetSearchObjects(endIndex, next);
                                if (searchObjectArray != null)
                                {
                                    startIndex = endIndex - searchObjectArray.Length + 1;
                                }
                                else
                                {
                                    startIndex = endIndex;
                                }
                            }
                        }
                        else
                        {
                            searchObjectArray = null;
                        }

                        if (!attachedToDataChangeEvent)
                        {
                            findReplaceGrid.DataChanged +=
                                new EventHandler(OnDataChanged);

                            attachedToDataChangeEvent = true;
                        }
                    }
                    else
                    {
                        findReplaceGeneral = findReplaceBase as IFindReplaceGeneral;

                        if (findReplaceGeneral != null)
                        {
                            total = findReplaceGeneral.TotalObjectCount;

                            if (total > 0)
                            {
                                if (next)
                                {
                                    if (currentPosition.CurrentObjectIndex >= 0)
                                    {
                                        startIndex = currentPosition.CurrentObjectIndex;
                                    }
                                    else
                                    {
                                        startIndex = 0;
                                    }
                                    searchObjectArray =
                                        findReplaceGeneral.GetSearchObjects(startIndex, next);
                                    if (searchObjectArray != null)
                                    {
                                        endIndex = startIndex + searchObjectArray.Length - 1;
                                    }
                                    else
                                    {
                                        endIndex = startIndex;
                                    }
                                }
                                else
                                {
                                    if (currentPosition.CurrentObjectIndex >= 0)
                                    {
                                        endIndex = currentPosition.CurrentObjectIndex;
                                    }
                                    else
                                    {
                                        endIndex = (total - 1);
                                    }
                                    searchObjectArray =
                                        findReplaceGeneral.GetSearchObjects(endIndex, next);
                                    if (searchObjectArray != null)
                                    {
                                        startIndex = endIndex - searchObjectArray.Length + 1;
                                    }
                                    else
                                    {
                                        startIndex = endIndex;
                                    }
                                }
                            }
                            else
                            {
                                searchObjectArray = null;
                            }

                            if (!attachedToDataChangeEvent)
                            {
                                findReplaceGeneral.DataChanged +=
                                    new EventHandler(OnDataChanged);

                                attachedToDataChangeEvent = true;
                            }
                        }
                    }
                }
            }

            // The only place dataChanged is cleared; every reload ends here.
            dataChanged = false;
        }

        /// <summary>
        /// Loads the page after or before the current window and moves the cursor to its edge with
        /// property -1. For example, a window ending at 349 gives a new window starting at 350.
        /// Only grid and general editors page; for the others searchObjectArray stays null, which
        /// callers check.
        /// </summary>
        internal void
        GetMoreDataFromView(bool next)
        {
            searchObjectArray = null;

            if (next)
            {
                startIndex = endIndex + 1;
                currentPosition.CurrentObjectIndex = startIndex;
                currentPosition.CurrentPropertyIndex = -1;

                if (findReplaceGrid != null)
                {
                    total = findReplaceGrid.TotalObjectCount;
                    searchObjectArray =
                        findReplaceGrid.GetSearchObjects(startIndex, true);
                }
                else if (findReplaceGeneral != null)
                {
                    total = findReplaceGeneral.TotalObjectCount;
                    searchObjectArray =
                        findReplaceGeneral.GetSearchObjects(startIndex, true);
                }
            }
            else
            {
                endIndex = startIndex - 1;
                currentPosition.CurrentObjectIndex = endIndex;
                currentPosition.CurrentPropertyIndex = -1;

                if (findReplaceGrid != null)
                {
                    total = findReplaceGrid.TotalObjectCount;
                    searchObjectArray =
                        findReplaceGrid.GetSearchObjects(endIndex, false);
                }
                else if (findReplaceGeneral != null)
                {
                    total = findReplaceGeneral.TotalObjectCount;
                    searchObjectArray =
                        findReplaceGeneral.GetSearchObjects(endIndex, false);
                }
            }

            if (searchObjectArray != null)
            {
                if (next)
                {
                    endIndex = startIndex + searchObjectArray.Length - 1;
                }
                else
                {
                    startIndex = endIndex - searchObjectArray.Length + 1;
                }
            }
        }

        /// <summary>
        /// Fills the property and key arrays for an object type of a general editor, querying the
        /// editor only the first time each type is seen; other editors are left as they are.
        /// </summary>
        private void GetPropertyNameKeyValues(Type type)
        {
            if (findReplaceGeneral == null)
            {
                return;
            }

            searchPropertyNamesArray = null;
            searchKeyValuesArray = null;

            if (typeToPropertyNames.ContainsKey(type))
            {
                searchPropertyNamesArray = (string[])(typeToPropertyNames[type]);
                searchKeyValuesArray = (object[])(typeToKeyValues[type]);
            }
            else
            {
                searchPropertyNamesArray = findReplaceGeneral.GetPropertyNames(type);
                searchKeyValuesArray = findReplaceGeneral.GetKeyValues(type);
                typeToPropertyNames.Add(type, searchPropertyNamesArray);
                typeToKeyValues.Add(type, searchKeyValuesArray);
            }
        }

        /// <summary>
        /// Converts formatted XML to plain text; on a parse failure the error is logged and an
        /// empty string returned.
        /// </summary>
        protected string FmtTextToText(string fmtText, IContext context)
        {
            string text = string.Empty;
            try
            {
                FormattedTextXmlReader reader = new FormattedTextXmlReader(fmtText);
                text = reader.GetPlainText(context);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                HandleException(this, ex);
            }
            return text;
        }

        /// <summary>
        /// Reads the text of one cell given window-relative indices. Out-of-range indices or a
        /// missing object give an empty string and a null value; a key is passed only when the
        /// property has a non-null key value.
        /// </summary>
        private
        String GetSearchString(
            int objectIndex,
            int propertyIndex,
            out object propertyValue)
        {
            propertyValue = null;
            if (searchObjectArray == null)
            {
                return string.Empty;
            }

            object obj = null;

            if (objectIndex >= 0 && objectIndex < searchObjectArray.Length)
            {
                obj = searchObjectArray[objectIndex];
            }

            if (obj == null)
            {
                return string.Empty;
            }

            string propertyName = string.Empty;

            if (searchPropertyNamesArray != null && propertyIndex >= 0 && propertyIndex < searchPropertyNamesArray.Length)
            {
                propertyName = searchPropertyNamesArray[propertyIndex];
            }

            object[] key = null;

            if (searchKeyValuesArray != null && propertyIndex >= 0 && propertyIndex < searchKeyValuesArray.Length &&
                    searchKeyValuesArray[propertyIndex] != null)
            {
                key = new object[1];
                key[0] = searchKeyValuesArray[propertyIndex];
            }

            string columnIdentifier = string.Empty;

            if (searchColumnIDsArray != null && propertyIndex >= 0 && propertyIndex < searchColumnIDsArray.Length)
            {
                columnIdentifier = searchColumnIDsArray[propertyIndex];
            }

            return GetStringToSearch(obj, columnIdentifier, propertyName, key, out propertyValue);
        }

        /// <summary>
        /// Returns the text to search and, through propertyValue, the raw value. Grids supply their
        /// own cell text, descriptors read by property name, and a key selects an indexed property
        /// read by reflection.
        /// </summary>
        private String
        GetStringToSearch(
            object objToSearch,
            string columnIdent,
            string propertyName,
            object[] key,
            out object propertyValue)
        {
            propertyValue = null;
            if (objToSearch == null)
            {
                return string.Empty;
            }
            if (String.IsNullOrEmpty(columnIdent) && String.IsNullOrEmpty(propertyName))
            {
                return string.Empty;
            }
            string str = string.Empty;
            PropertyDescriptor propertyDescriptor = null;
            PropertyInfo property;

            if (key == null)
            {
                propertyDescriptor = TypeDescriptor.GetProperties(objToSearch)[propertyName];

                if (propertyDescriptor != null)
                {
                    propertyValue = propertyDescriptor.GetValue(objToSearch);
                }
            }
            else
            {
                property = objToSearch.GetType().GetProperty(propertyName);

                if (property != null)
                {
                    propertyValue = property.GetValue(objToSearch, key);
                }
            }

            if (findReplaceGrid != null)
            {
                str = findReplaceGrid.ReadCellDataToString(columnIdent, objToSearch);
                if (str == null)
                {
                    return string.Empty;
                }
                return str;
            }
            else if (propertyDescriptor != null)
            {
                propertyValue = propertyDescriptor.GetValue(objToSearch);

                // Strings are returned as they are; a handle to a text object yields its Text,
                // another handle its object's ToString, and any other value its ToString.
                if (propertyDescriptor.PropertyType == typeof(string))
                {
                    str = propertyValue as string;
                    if (str == null)
                    {
                        str = string.Empty;
                    }
                    return str;
                }
                else if (propertyDescriptor.PropertyType == typeof(HmiObjectHandle))
                {
                    HmiObjectHandle handle = (HmiObjectHandle)propertyValue;

                    IHmiObject hmiObj = handle.GetHmiObject(this.Context);

                    if (hmiObj != null)
                    {
                        if (hmiObj.HmiType == TypeResolver.TextObject)
                        {
                            IHmiText hmiText = hmiObj as IHmiText;

                            if (hmiText != null)
                            {
                                str = hmiText.Text;
                            }
                        }

                        if (str == null)
                        {
                            str = hmiObj.ToString();
                        }
                    }
                }
                else if (propertyValue != null)
                {
                    str = propertyValue.ToString();
                }

                return str;
            }
            else
            {
                property = objToSearch.GetType().GetProperty(propertyName);
                if (property != null)
                {
                    propertyValue = property.GetValue(objToSearch, key);

                    if (propertyValue != null)
                    {
                        str = propertyValue.ToString();
                    }
                }
            }

            return str;
        }

        /// <summary>
        /// Finds the first (searchDown) or last occurrence of pattern and returns its index or -1,
        /// setting strFound to the matched text. Without wildcards it uses plain IndexOf,
        /// lower-casing both strings when case is ignored; with wildcards it builds a regex. The
        /// whole-word test uses the given edge characters as the text just outside stringToSearch.
        /// </summary>
        internal static int
        FindStringPosition(
            string stringToSearch,
            string leftEdgeChar,
            string rightEdgeChar,
            string pattern,
            ref string strFound,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown)
        {
            int position = -1;

            if (stringToSearch == null)
            {
                return position;
            }

            strFound = pattern;

            string str = stringToSearch;

            if (!wildCard)
            {
                if (matchCase == false)
                {
                    str = stringToSearch.ToLower();

                    strFound = strFound.ToLower();
                }

                if (searchDown)
                {
                    position = str.IndexOf(strFound, 0);
                }
                else
                {
                    position = str.LastIndexOf(strFound);
                }

                if (position >= 0)
                {
                    // The found text is cut from the original string so it keeps its original
                    // case.
                    strFound = stringToSearch.Substring(position, pattern.Length);
                }
                else
                {
                    strFound = string.Empty;
                    position = -1;
                }
            }
            else
            {
                string regexPattern = ConvertToRegexPattern(pattern);

                if (searchWholeWord)
                {
                    regexPattern = SetPatternForWholeWord(regexPattern);
                }

                Regex regex = null;
                if (!matchCase)
                {
                    regex = new Regex(regexPattern, RegexOptions.IgnoreCase);
                }
                else
                {
                    regex = new Regex(regexPattern);
                }
                MatchCollection matches = regex.Matches(stringToSearch);

                Match match = null;

                if (matches.Count > 0)
                {
                    if (searchDown)
                    {
                        match = matches[0];
                    }
                    else
                    {
                        match = matches[matches.Count - 1];
                    }

                    position = match.Index;
                    strFound = match.Value;
                }
                else
                {
                    position = -1;
                    strFound = string.Empty;
                }
            }


            // A match that fails the whole-word test is retried after it (down) or before it (up).
            // For example "concat cat" with "cat": the hit at 3 is inside "concat", so " cat" is
            // searched with left edge "t", giving 1 and a final position of 7.
            if (searchWholeWord && position >= 0)
            {
                string testStr = stringToSearch;
                int startIndexLocal = position;

                testStr = leftEdgeChar + testStr;

                startIndexLocal += leftEdgeChar.Length;

                testStr += rightEdgeChar;

                if (!IsWholeWord(testStr, startIndexLocal, strFound.Length))
                {
                    if (searchDown)
                    {
                        // A match that fills the whole edge-padded test string is returned as it
                        // is.
                        if (position == 0 && strFound.Length == testStr.Length)
                        {
                            return position;
                        }

                        position += strFound.Length;

                        if (stringToSearch.Length - position > 0)
                        {
                            string target = stringToSearch.Substring(position,
                                    stringToSearch.Length - position);
                            string leftEdgeChar2 = string.Empty;

                            if (position - 1 >= 0)
                            {
                                leftEdgeChar2 = stringToSearch.Substring(position - 1, 1);
                            }
                            int pos = FindStringPosition(target, leftEdgeChar2, pattern, ref strFound,
                                    searchWholeWord, matchCase, wildCard, searchDown);
                            if (pos >= 0)
                            {
                                position += pos;
                            }
                            else
                            {
                                position = -1;
                            }
                        }
                        if (position >= stringToSearch.Length)
                        {
                            position = -1;
                        }
                    }
                    else
                    {
                        // Searching up, the text before the rejected match is searched, with the
                        // match's first character as its right edge.
                        string rChar = string.Empty;
                        if (position > 0)
                        {
                            string target = stringToSearch.Substring(0, position);

                            if (position < stringToSearch.Length)
                            {
                                rChar = stringToSearch.Substring(position, 1);
                            }

                            position = FindStringPosition(target, rChar,
                                    pattern, ref strFound, searchWholeWord,
                                    matchCase, wildCard, searchDown);
                        }
                    }
                }
            }
            return position;
        }

        /// <summary>
        /// Downward searches use edgeChar as the left edge and upward searches as the right edge.
        /// </summary>
        internal static int
        FindStringPosition(
            string stringToSearch,
            string edgeChar,
            string pattern,
            ref string strFound,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown)
        {
            if (searchDown)
            {
                return FindStringPosition(stringToSearch, edgeChar,
                        string.Empty, pattern, ref strFound,
                        searchWholeWord, matchCase, wildCard, searchDown);
            }
            else
            {
                return FindStringPosition(stringToSearch, string.Empty,
                        edgeChar, pattern, ref strFound,
                        searchWholeWord, matchCase, wildCard, searchDown);
            }
        }

        internal static int
        FindStringPosition(
            IList stringList,
            int startPos,
            string edgeChar,
            string pattern,
            ref string strFound,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown)
        {
            if (searchDown)
            {
                return FindStringPosition(stringList, startPos, edgeChar,
                    string.Empty, pattern, ref strFound,
                    searchWholeWord, matchCase, wildCard, searchDown);
            }
            else
            {
                return FindStringPosition(stringList, startPos, string.Empty,
                    edgeChar, pattern, ref strFound,
                    searchWholeWord, matchCase, wildCard, searchDown);
            }
        }

        /// <summary>
        /// Searches a list of text pieces as if joined, without letting a match span two pieces,
        /// and returns the position in the joined text. For example, pieces "abc" and "def"
        /// searched down for "f" from 4 search "ef", find 1 and return 5.
        /// </summary>
        internal static int
        FindStringPosition(
            IList stringList,
            int startPos,
            string leftEdgeChar,
            string rightEdgeChar,
            string pattern,
            ref string strFound,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            bool searchDown)
        {
            int startAt = 0;
            if (stringList == null)
            {
                return -1;
            }
            if (searchDown)
            {
                foreach (string s in stringList)
                {
                    if (startPos < startAt + s.Length)
                    {
                        string s2 = s;
                        if (startPos > startAt)
                        {
                            s2 = s.Substring(startPos - startAt, startAt + s.Length - startPos);

                            int pos = FindStringPosition(s2, leftEdgeChar,
                                    rightEdgeChar, pattern, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);

                            if (pos >= 0)
                            {
                                return startPos + pos;
                            }
                        }
                        else
                        {
                            int pos = FindStringPosition(s2, leftEdgeChar,
                                    rightEdgeChar, pattern, ref strFound,
                                    searchWholeWord, matchCase, wildCard, true);
                            if (pos >= 0)
                            {
                                return startAt + pos;
                            }
                        }
                    }
                    startAt += s.Length;
                }
            }
            else
            {
                // Searching up, the piece holding startPos is searched up to startPos first, then
                // the earlier pieces from last to first.
                string piece = string.Empty;
                int chkIndex = 0;
                foreach (string s in stringList)
                {
                    startAt += s.Length;
                    if (startAt > startPos)
                    {
                        break;
                    }
                    chkIndex++;
                }

                int startLength = 0;
                for (int i = 0; i < chkIndex; i++)
                {
                    piece = stringList[i] as string;
                    if (piece != null)
                    {
                        startLength += piece.Length;
                    }
                }

                piece = stringList[chkIndex] as string;

                if (startPos - startLength > 0)
                {
                    string target = piece?.Substring(0, startPos - startLength) ?? string.Empty;

                    int pos = FindStringPosition(target, leftEdgeChar,
                            rightEdgeChar, pattern, ref strFound,
                            searchWholeWord, matchCase, wildCard, false);

                    if (pos >= 0)
                    {
                        return pos + startLength;
                    }

                    for (int i = chkIndex - 1; i >= 0; i--)
                    {
                        piece = stringList[i] as string;

                        pos = FindStringPosition(piece ?? string.Empty, leftEdgeChar,
                                rightEdgeChar, pattern, ref strFound,
                                searchWholeWord, matchCase, wildCard, false);

                        if (pos >= 0)
                        {
                            startLength = 0;
                            for (int j = 0; j < i; j++)
                            {
                                string s = stringList[j] as string;

                                if (s != null)
                                {
                                    startLength += s.Length;
                                }
                            }
                            return pos + startLength;
                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Replaces the pattern in one cell's text and sets occurrence to the number replaced; with
        /// no match it returns an empty string. A "&lt;text&gt;...&lt;/text&gt;" wrapper is removed
        /// first and put back afterwards, for example "&lt;text&gt;ab&lt;/text&gt;" is searched as
        /// "ab".
        /// </summary>
        internal static string
        GetNewString(
            string strToReplace,
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            ref int occurrence)
        {
            string strRtr = string.Empty;
            string strFound = strToReplace;
            bool hasText = false;
            int strLength = strToReplace.Length;

            if (strLength > 13 && strToReplace.Substring(0, 6) == "<text>" &&
                    strToReplace.Substring(strLength - 7, 7) == "</text>")
            {
                strToReplace = strToReplace.Substring(6, strLength - 13);
                hasText = true;
            }

            int position = FindStringPosition(strToReplace, string.Empty, string.Empty, pattern, ref strFound,
                    searchWholeWord, matchCase, wildCard, true);

            if (position >= 0)
            {
                occurrence = 1;
                // A wildcard replacement applies the captured-part rules to the first match only,
                // then processes the remaining text recursively with wildcards on and adds its
                // count.
                if (wildCard)
                {
                    char[] patternChar = { '*', '?', '#' };

                    if (replacingString.IndexOfAny(patternChar) >= 0)
                    {
                        string leftString = string.Empty;
                        string rightString = string.Empty;

                        if (position > 0)
                        {
                            leftString = strToReplace.Substring(0, position);
                        }

                        if (position + strFound.Length < strToReplace.Length)
                        {
                            rightString = strToReplace.Substring(position + strFound.Length,
                                    strToReplace.Length - position - strFound.Length);
                        }

                        string tmpString = GetNewStringWhenReplacingStringUseWildcard(strFound, pattern,
                                replacingString, searchWholeWord, matchCase);
                        int occ = 0;

                        string tmpStringAfterRef = string.Empty;

                        if (rightString != String.Empty)
                        {
                            tmpStringAfterRef = GetNewString(rightString, pattern, replacingString,
                                        searchWholeWord, matchCase, true, ref occ);
                            // A remainder without a further hit is kept as it is.
                            if (occ == 0)
                                tmpStringAfterRef = rightString;
                            occurrence = occurrence + occ;
                        }

                        strRtr = leftString + tmpString + tmpStringAfterRef;
                    }
                }
                // Without wildcards in the replacement, the plain repeat-replace over strToReplace.
                // When nothing matches, strRtr stays empty.
                if (!wildCard || replacingString.IndexOfAny(new char[] { '*', '?', '#' }) < 0)
                    strRtr = GetNewStringWhenReplacingStringNoWildcard(strToReplace, pattern,
                        replacingString, searchWholeWord,
                        matchCase, wildCard, ref occurrence);
            }
            if (hasText)
            {
                strRtr = "<text>" + strRtr + "</text>";
            }

            return strRtr;
        }

        /// <summary>
        /// Replaces every occurrence from left to right and counts them. The last character of each
        /// match is the left edge of the next search, so whole-word checks see the replaced
        /// boundary. For example "a.a.a" with "a" to "b" gives "b.b.b" and 3.
        /// </summary>
        internal static string
        GetNewStringWhenReplacingStringNoWildcard(
            string strToReplace,
            string pattern,
            string replacingString,
            bool searchWholeWord,
            bool matchCase,
            bool wildCard,
            ref int occurrence)
        {
            string str = strToReplace;
            String strFound = string.Empty;
            int startIndex = -1;
            occurrence = 0;

            startIndex = FindStringPosition(str, string.Empty, pattern, ref strFound,
                    searchWholeWord, matchCase, wildCard, true);

            StringBuilder sb = new StringBuilder(string.Empty);
            while (startIndex >= 0)
            {
                if (startIndex > 0)
                {
                    sb.Append(str.Substring(0, startIndex));
                }
                sb.Append(replacingString);
                occurrence = occurrence + 1;

                if (str.Length - startIndex - strFound.Length > 0)
                {
                    string lChar;
                    lChar = str.Substring(startIndex + strFound.Length - 1, 1);
                    str = str.Substring(startIndex + strFound.Length,
                        str.Length - startIndex - strFound.Length);
                    startIndex = FindStringPosition(str, lChar, pattern, ref strFound,
                        searchWholeWord, matchCase, wildCard, true);
                }
                else
                {
                    str = string.Empty;
                    startIndex = -1;
                }
            }
            sb.Append(str);
            return sb.ToString();
        }

        /// <summary>
        /// Returns true when the replacement mixes wildcard kinds or newString holds specialChar
        /// more than once, and then sets newString to the replacement pattern unchanged. For
        /// example '*' with "x?*" returns true and newString "x?*". A second occurrence is first
        /// removed from newString.
        /// </summary>
        internal static bool
        OccurMoreThanOnce(
            string stringToReplace,
            char specialChar,
            string replacePattern,
            bool searchWholeWord,
            bool matchCase,
            ref string newString)
        {
            bool occurMoreThanOnce = false;
            char[] otherChars = null;

            if (specialChar == '#')
            {
                otherChars = new char[] { '*', '?' };
            }
            else if (specialChar == '*')
            {
                otherChars = new char[] { '#', '?' };
            }
            else if (specialChar == '?')
            {
                otherChars = new char[] { '#', '*' };
            }

            if (replacePattern.IndexOfAny(otherChars) >= 0)
            {
                occurMoreThanOnce = true;
            }

            int pos = newString.IndexOf(specialChar);
            string newStringWithoutFirst = string.Empty;
            if (pos > 0)
            {
                newStringWithoutFirst = newString.Substring(0, pos);
            }

            if (pos < newString.Length - 1)
            {
                newStringWithoutFirst += newString.Substring(pos + 1, newString.Length - pos - 1);
            }

            if (newStringWithoutFirst.IndexOf(specialChar) >= 0)
            {
                string[] list = newString.Split(new char[] { specialChar });
                newString = list[0];
                for (int i = 1; i < list.Length; i++)
                {
                    newString += list[i];
                }
                occurMoreThanOnce = true;
            }
            if (occurMoreThanOnce)
            {
                newString = replacePattern;
            }

            return occurMoreThanOnce;
        }

        /// <summary>
        /// Builds the replacement for one wildcard match by moving the text the search wildcard
        /// captured into the replacement's wildcard. '?' is used when both patterns contain it,
        /// then '*', then '#', and a search wildcard with a literal replacement returns the
        /// replacement as it is.
        /// </summary>
        internal static string
        GetNewStringWhenReplacingStringUseWildcard(
            string stringToReplace,
            string searchPattern,
            string replacePattern,
            bool searchWholeWord,
            bool matchCase)
        {
            string str = string.Empty;
            char[] wildCardChars = new char[] { '*', '?', '#' };

            string regexPattern = ConvertToRegexPattern(searchPattern);

            if (searchPattern == null || searchPattern.Length == 0)
            {
                if (replacePattern == null || replacePattern.Length == 0)
                {
                    return string.Empty;
                }
                return replacePattern;
            }

            // Without wildcards on either side the pattern is replaced as an escaped literal
            // regex.
            if (searchPattern.IndexOfAny(wildCardChars) < 0 && replacePattern.IndexOfAny(wildCardChars) < 0)
            {
                str = stringToReplace;

                if (matchCase)
                {
                    str = Regex.Replace(str, regexPattern, replacePattern, RegexOptions.None);
                }
                else
                {
                    str = Regex.Replace(str, regexPattern, replacePattern, RegexOptions.IgnoreCase);
                }
                return str;
            }

            if (replacePattern.IndexOfAny(wildCardChars) < 0 && searchPattern.IndexOfAny(wildCardChars) >= 0)
            {
                return replacePattern;
            }

            char specialChar = '\0';

            if (replacePattern.IndexOf("?", 0, replacePattern.Length) >= 0 &&
                    searchPattern.IndexOf("?", 0, searchPattern.Length) >= 0)
            {
                specialChar = '?';
            }
            else if (replacePattern.IndexOf("*", 0, replacePattern.Length) >= 0 &&
                    searchPattern.IndexOf("*", 0, searchPattern.Length) >= 0)
            {
                specialChar = '*';
            }
            else if (replacePattern.IndexOf("#", 0, replacePattern.Length) >= 0 &&
                    searchPattern.IndexOf("#", 0, searchPattern.Length) >= 0)
            {
                specialChar = '#';
            }

            if (specialChar == '\0')
            {
                return replacePattern;
            }

            if (OccurMoreThanOnce(stringToReplace, specialChar, replacePattern, searchWholeWord, matchCase, ref str))
            {
                return str;
            }

            string specialCharString = new string(specialChar, 1);

            // Leading wildcard: the capture is the text before the last occurrence of the fixed
            // part. For example search "*cd", replace "*X", match "abcd" give "ab" and the result
            // "abX".
            if (searchPattern.StartsWith(specialCharString))
            {
                string fixedPart = searchPattern.Substring(1, searchPattern.Length - 1);
                if (fixedPart == String.Empty)
                {
                    str = stringToReplace + replacePattern.Substring(1, replacePattern.Length - 1);
                    return str;
                }
                int pos = stringToReplace.ToLower().LastIndexOf(fixedPart.ToLower());
                string tmpString = string.Empty;
                if (pos > 0)
                {
                    tmpString = stringToReplace.Substring(0, pos);
                }

                if (replacePattern.StartsWith(specialCharString))
                {
                    str = tmpString + replacePattern.Substring(1, replacePattern.Length - 1);
                    return str;
                }
                else if (replacePattern.EndsWith(specialCharString))
                {
                    str = replacePattern.Substring(0, replacePattern.Length - 1) + tmpString;
                    return str;
                }
                else
                {
                    int rp = replacePattern.IndexOf(specialCharString);
                    str = replacePattern.Substring(0, rp) + tmpString +
                        replacePattern.Substring(rp + 1, replacePattern.Length - rp - 1);
                    return str;
                }
            }
            else if (searchPattern.EndsWith(specialCharString))
            {
                string fixedPart = searchPattern.Substring(0, searchPattern.Length - 1);
                int pos = stringToReplace.ToLower().IndexOf(fixedPart.ToLower());
                int endPos = pos + fixedPart.Length - 1;
                string tmpString = string.Empty;

                if (endPos >= 0 && endPos < stringToReplace.Length - 1)
                {
                    tmpString = stringToReplace.Substring(endPos + 1,
                        stringToReplace.Length - endPos - 1);
                }

                if (replacePattern.StartsWith(specialCharString))
                {
                    str = tmpString + replacePattern.Substring(1, replacePattern.Length - 1);
                    return str;
                }
                else if (replacePattern.EndsWith(specialCharString))
                {
                    str = replacePattern.Substring(0, replacePattern.Length - 1) + tmpString;
                    return str;
                }
                else
                {
                    str = string.Empty;
                    if (pos > 0)
                    {
                        str = stringToReplace.Substring(0, pos);
                    }
                    int rp = replacePattern.IndexOf(specialCharString);
                    str = str + replacePattern.Substring(0, rp) + tmpString +
                         replacePattern.Substring(rp + 1, replacePattern.Length - rp - 1);
                    return str;
                }
            }
            else
            {
                // Inner wildcard: the capture is cut out by the lengths of the fixed parts on
                // either side of the first wildcard, measured against the matched text's length.
                char[] s = { specialChar };
                // For example search "a*d", replace "x*y", match "abcd" give the capture "bc" and
                // the result "xbcy".
                string[] list = searchPattern.Split(s, 2);
                string target = stringToReplace.Substring(list[0].Length,
                    stringToReplace.Length - list[0].Length - list[1].Length);

                if (replacePattern.StartsWith(specialCharString))
                {
                    str = target + replacePattern.Substring(1, replacePattern.Length - 1);
                    return str;
                }
                else if (replacePattern.EndsWith(specialCharString))
                {
                    str = replacePattern.Substring(0, replacePattern.Length - 1) + target;
                    return str;
                }
                else
                {
                    int rp = replacePattern.IndexOf(specialCharString);
                    str = replacePattern.Substring(0, rp) + target +
                        replacePattern.Substring(rp + 1, replacePattern.Length - rp - 1);
                    return str;
                }
            }
        }


        internal Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost GetTransactionHost()
        {
            return currentViewTransactionHost;
        }

        /// <summary>
        /// Steps the cursor back so the next search sees the current cell again. Forward,
        /// SearchDown starts at index + 1, so one less revisits the current property; backward it
        /// moves up one and wraps to -1 past the last, for example 2 of 3 becomes -1.
        /// </summary>
        internal void
        MoveBackOneStep(bool next)
        {
            if (next)
            {
                if (currentPosition.CurrentPropertyIndex >= 0)
                {
                    currentPosition.CurrentPropertyIndex--;
                }
            }
            else
            {
                if (searchPropertyNamesArray != null &&
                    currentPosition.CurrentPropertyIndex < searchPropertyNamesArray.Length)
                {
                    currentPosition.CurrentPropertyIndex++;

                    if (currentPosition.CurrentPropertyIndex == searchPropertyNamesArray.Length)
                    {
                        currentPosition.CurrentPropertyIndex = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Moves text to the top of the combo history and selects it, adding it first if it is new.
        /// The guard flag keeps the resulting combo events from clearing the wrap state of the
        /// search in progress.
        /// </summary>
        internal
        void RecordSearchString(
            string text)
        {
            doNotResetFlagsForSearchAround = true;
            if (!findTextList.Contains(text))
            {
                findTextList.Add(text);
                if (comboBox != null)
                {
                    comboBox.Items.Insert(0, text);
                    comboBox.SelectedIndex = 0;

                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.AddFindString(text);
                    }
                }
            }
            else
            {
                int index = 0;
                string foundItem = null;

                foreach (string item in comboBox.Items)
                {
                    if (item == text)
                    {
                        foundItem = item;
                        break;
                    }
                    index++;
                }

                if (comboBox != null)
                {
                    if (index < comboBox.Items.Count)
                    {
                        comboBox.Items.RemoveAt(index);
                    }

                    if (foundItem != null)
                    {
                        comboBox.Items.Insert(0, foundItem);
                        comboBox.SelectedIndex = 0;
                    }

                    findTextList.Remove(text);
                    findTextList.Add(text);

                    if (stringFindReplaceDialog != null && !stringFindReplaceDialog.IsDisposed)
                    {
                        stringFindReplaceDialog.ShiftString(text);
                    }
                }
            }

            if (comboBoxEditItem != null && (string)comboBoxEditItem.EditValue != text)
            {
                comboBoxEditItem.EditValue = text;
            }
            doNotResetFlagsForSearchAround = false;
        }

        /// <summary>
        /// Stores the match as the cursor, converting the window-relative index to an absolute one,
        /// and asks the editor to select it; ReplaceAll calls it with zeros to clear the highlight.
        /// </summary>
        private void
        HighLightString(
            int objectIndex,
            int columnIndex,
            int startPos,
            int length)
        {
            selectTextLen = length;
            currentPosition = new SearchPosition(objectIndex + startIndex,
                    columnIndex, startPos);
            if (findReplaceBase != null)
            {
                findReplaceBase.HighLightString(currentPosition, selectTextLen);
            }
        }

        /// <summary>
        /// Updates the replace button only while the dialog is visible in replace mode, from
        /// whether the editor can replace in the found cell.
        /// </summary>
        private void
        UpdateReplaceButton(
            object obj,
            int propertyIndex)
        {
            if (stringFindReplaceDialog != null && stringFindReplaceDialog.Visible &&
                    stringFindReplaceDialog.IsReplace && findReplaceBase != null)
            {
                if (findReplaceBase.CanReplace(obj, propertyIndex))
                {
                    stringFindReplaceDialog.EnableReplaceButton();
                }
                else
                {
                    stringFindReplaceDialog.DisableReplaceButton();
                }
            }
        }

        /// <summary>
        /// Reloads data first, then checks the current cell; an object index before the window is
        /// clamped to the first loaded object.
        /// </summary>
        internal Boolean
        CanReplaceCurrentSelection()
        {
            CheckForData(true);
            return searchObjectArray != null && searchObjectArray.Length != 0 &&
                findReplaceBase != null && findReplaceBase.CanReplace(
                searchObjectArray[Math.Max(currentPosition.CurrentObjectIndex - startIndex, 0)],
                currentPosition.CurrentPropertyIndex);
        }

        internal Boolean
        CanReplaceCurrentView()
        {
            // Views without find support report true.
            return findReplaceBase == null || findReplaceBase.CanReplace(null, 0);
        }

        /// <summary>
        /// Letters and digits only; the empty string also matches.
        /// </summary>
        private static Boolean IsAlphaNumeric(string s)
        {
            Regex r = new Regex(@"^[a-zA-Z0-9]*$");
            return r.IsMatch(s);
        }

        /// <summary>
        /// set whole word search for search down in a cell
        /// make use of regular expression
        /// </summary>
        private static string
        SetPatternForWholeWord(string s)
        {
            // Takes a regex pattern. Plain alphanumeric text such as "cat" becomes \bcat\b.
            // Anything else, including patterns with escapes or wildcards such as "ca.*", uses
            // lookarounds that treat any non-letter-digit or the text boundary as a word edge.
            string str = s;

            if (IsAlphaNumeric(str))
            {
                str = @"\b" + str + @"\b";
            }
            else
            {
                str = @"(?<=^|[^a-zA-Z0-9])" + str + @"(?=[^a-zA-Z0-9]|$)";
            }
            return str;
        }

        /// <summary>
        /// Checks that the length-long substring at startPos is a whole word by testing it, plus
        /// one character on each side where available, against the whole-word regex; bad bounds
        /// return false.
        /// </summary>
        private static bool
        IsWholeWord(string s, int startPos, int length)
        {
            if (startPos >= s.Length ||
                startPos < 0 ||
                length < 0 ||
                (startPos + length) > s.Length)
            {
                return false;
            }

            string str = s.Substring(startPos, length);

            int newStartPos = startPos;
            int newLength = length;
            if (startPos > 0)
            {
                newStartPos--;
                newLength++;
            }

            if (startPos + length < s.Length)
            {
                newLength++;
            }
            string testStr = s.Substring(newStartPos, newLength);

            str = ConvertToRegexPattern(str);

            string pattern = SetPatternForWholeWord(str);

            return Regex.IsMatch(testStr, pattern);
        }

        /// <summary>
        /// Turns a wildcard search into a regex: regex specials are escaped, then '?' becomes one
        /// character, '*' any run and '#' one digit. For example "a?b*#" becomes "a.{1}b.*\d".
        /// Backslashes are escaped first so the backslashes added later are not doubled.
        /// </summary>
        internal static String ConvertToRegexPattern(string wildCard)
        {
            string result = wildCard;
            if (result.Length == 0) { return result; }

            // need to escape these since they are special to Regex
            result = result.Replace("\\", "\\\\");
            result = result.Replace("(", "\\(");
            result = result.Replace(")", "\\)");
            result = result.Replace("[", "\\[");
            result = result.Replace("]", "\\]");
            result = result.Replace("{", "\\{");
            result = result.Replace("}", "\\}");
            result = result.Replace("+", "\\+");
            result = result.Replace("$", "\\$");
            result = result.Replace(".", "\\.");
            result = result.Replace("^", "\\^");
            result = result.Replace("|", "\\|");

            // wildcards
            result = result.Replace("?", ".{1}");
            result = result.Replace("*", ".*");
            result = result.Replace("#", "\\d");

            // must be last - match NOT
            result = result.Replace("[!", "[^");

            return result;
        }

        /// <summary>
        /// Builds a SQL LIKE pattern that matches the text anywhere. Literal mode brackets the
        /// special characters, for example "50%" becomes "%50[%]%". Wildcard mode maps '*' to '%'
        /// and '?' to '_', for example "a*b?c" becomes "%a%b_c%", and a lone "*" becomes "%".
        /// </summary>
        internal static String
        ConvertToSQLPattern(
            string namePattern,
            bool useWildcard)
        {
            if (namePattern.Length == 0) { return namePattern; }

            string result = namePattern;

            //for ammending the pattern so that wild card will be there
            //SQL way
            if (!useWildcard)
            {
                // MUST be first since others add [ ] & _
                if (result.IndexOf("[") >= 0)
                    result = result.Replace("[", "[[]");

                if (result.IndexOf("]") >= 0)
                    result = result.Replace("]", "[]]");

                if (result.IndexOf("%") >= 0)
                    result = result.Replace("%", "[%]");

                if (result.IndexOf("?") >= 0)
                    result = result.Replace("?", "[?]");

                if (result.IndexOf("=") >= 0)
                    result = result.Replace("=", "[=]");

                if (result.IndexOf("*") >= 0)
                    result = result.Replace("*", "[*]");

                if (result.IndexOf("_") >= 0)
                    result = result.Replace("_", "[_]");
            }
            else // with wildcard so need to handle  * _ and  ?
            {
                result = result.Replace("*", "%"); // hear % can have multiple characters
                if (result.IndexOf("_") >= 0)
                    result = result.Replace("_", "[_]");

                result = result.Replace("?", "_"); // hear _ can have single character

                if (result == "%")
                    result = string.Empty;
            }

            if (!result.StartsWith("%"))
                result = "%" + result;
            if (!result.EndsWith("%"))
                result += "%";

            return result;
        }

        /// <summary>
        /// Uses the grid interface found by GetDataFromView, or casts the editor directly when no
        /// data has been loaded yet.
        /// </summary>
        internal
        void StopAutoSort()
        {
            if (findReplaceGrid != null)
            {
                findReplaceGrid.StopAutoSorting();
            }
            else if (findReplaceBase != null)
            {
                IFindReplaceGrid eachGridFindReplace =
                    findReplaceBase as IFindReplaceGrid;

                if (eachGridFindReplace != null)
                {
                    eachGridFindReplace.StopAutoSorting();
                }
            }
        }

        internal
        void RestartAutoSort()
        {
            if (findReplaceGrid != null)
            {
                findReplaceGrid.RestartAutoSorting();
            }
            else if (findReplaceBase != null)
            {
                IFindReplaceGrid eachGridFindReplace =
                    findReplaceBase as IFindReplaceGrid;

                if (eachGridFindReplace != null)
                {
                    eachGridFindReplace.RestartAutoSorting();
                }
            }
        }

        // Get selected functions from JobEditorForm or FunctionListView
        private ArrayList GetSelectedFunctions()
        {
            // Returns null when the active view is neither a job editor nor a property view
            // holding a function list, or when looking it up throws a null-reference or cast
            // error, which is traced; DoCommand then falls back to the focus objects.
            ArrayList selectedFunctions = null;

            try
            {
                if (globalFocusService == null)
                {
                    globalFocusService = Context.GetService(typeof(IGlobalFocusService)) as
                        IGlobalFocusService;
                }

                if (globalFocusService.ActiveView.Control is JobEditorForm)
                {
                    JobEditorForm jobEditor = (JobEditorForm)globalFocusService.ActiveView.Control;

                    selectedFunctions = jobEditor.GetSelectedFunctions();

                }
                else if (globalFocusService.ActiveView.Control is PropertyView &&
                    ((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls.Count > 0 &&
                    ((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls[0] is FunctionListView)
                {
                    FunctionListView functionList = (FunctionListView)((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls[0];

                    selectedFunctions = functionList.GetSelectedFunctions();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (NullReferenceException e)
            {
                ErrorService.AddMessage(this,
                     Siemens.Welrator.Hmi.Utah.Common.Base.OutputChannels.Trace,
                     1,
                     Siemens.Welrator.Hmi.Utah.Common.Base.MessageLevels.Info,
                     String.Empty,
                     String.Empty,
                     e,
                     String.Empty,
                      null);
            }
            catch (InvalidCastException e)
            {
                ErrorService.AddMessage(this,
                     Siemens.Welrator.Hmi.Utah.Common.Base.OutputChannels.Trace,
                     1,
                     Siemens.Welrator.Hmi.Utah.Common.Base.MessageLevels.Info,
                     String.Empty,
                     String.Empty,
                     e,
                     String.Empty,
                     null);
            }
            return selectedFunctions;
        }

        /// <summary>
        /// True as soon as one selected item is a project or device folder or has a
        /// cross-referenceable type, otherwise the primary selection is tested; the checks match
        /// AreFocusObjectsRewireable.
        /// </summary>
        private bool AreFocusObjectsCrossReferenceable()
        {
            ICollection globalSelectionServiceResults = null;
            IHmiObject primarySelection = null;

            globalFocusService =
                                Context.GetService(typeof(IGlobalFocusService)) as IGlobalFocusService;

            if (globalFocusService != null)
            {
                primarySelection = globalFocusService.PrimarySelection as IHmiObject;

                globalSelectionServiceResults = globalFocusService.GetSelectedComponents();

                if (globalSelectionServiceResults != null && globalSelectionServiceResults.Count > 0)
                {
                    IEnumerator itor = globalSelectionServiceResults.GetEnumerator();

                    if (itor != null)
                    {
                        itor.Reset();

                        while (itor.MoveNext())
                        {
                            if (itor.Current is IHmiFolder)
                            {
                                IHmiFolder proxyFolder =
                                    itor.Current as IHmiFolder;

                                if (proxyFolder.SourceHmiType == TypeResolver.Project
                                    || proxyFolder.SourceHmiType == TypeResolver.Device)
                                {
                                    return true;
                                }

                                if (CrossRefObject.IsCrossReferenceableType(proxyFolder.SourceHmiType, Context) == true)
                                {
                                    return true;
                                }
                            }
                            else if (itor.Current is IHmiObject)
                            {
                                if (CrossRefObject.IsCrossReferenceableType(
                                        ((IHmiObject)itor.Current).BaseHmiObject.HmiType
                                        , Context) == true)
                                {
                                    return true;
                                }
                            }
                            else if (itor.Current is Siemens.Welrator.Hmi.Utah.GraphX.IScreenItemView)
                            {
                                IUtahSite site =
                                    ((Siemens.Welrator.Hmi.Utah.GraphX.IScreenItemView)itor.Current).Site
                                    as IUtahSite;

                                if (site != null)
                                {
                                    if (site.HmiObject != null)
                                    {
                                        if (CrossRefObject.IsCrossReferenceableType(site.HmiObject.BaseHmiObject.HmiType,
                                            Context) == true)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (primarySelection is Siemens.Welrator.Hmi.Utah.Project.IHmiFolder)
                {
                    Siemens.Welrator.Hmi.Utah.Project.IHmiFolder proxyFolder =
                        primarySelection as Siemens.Welrator.Hmi.Utah.Project.IHmiFolder;

                    if (proxyFolder.SourceHmiType == TypeResolver.Project
                        || proxyFolder.SourceHmiType == TypeResolver.Device)
                    {
                        return true;
                    }

                    if (CrossRefObject.IsCrossReferenceableType(proxyFolder.SourceHmiType, Context) == true)
                    {
                        return true;
                    }
                }
                else if (primarySelection != null &&
                    CrossRefObject.IsCrossReferenceableType(primarySelection.BaseHmiObject.HmiType,
                    Context) == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
