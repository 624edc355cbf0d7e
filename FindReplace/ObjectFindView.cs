/*
 * Searches the open project for objects by name and by optional type, folder, date and reference
 * criteria, then shows the hits in a cross-reference grid. A control holds an options panel docked
 * left, a splitter, and a grid that fills the rest. SimpleSearch and AdvancedSearch reset the
 * shared state and pick one of the search routines. Those routines load objects per type through a
 * ThreadSynchronizer, and every loaded list passes through AddListToObjectList,
 * AddObjectToObjectList and CheckForReferenceOptions before it reaches foundObjectList.
 * hashHandleToHmiObject caches handle lookups and is emptied when a search starts and when it
 * ends. ShowResult then pushes one page of foundObjectList to the grid.
 */
namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Collections;
    using System.Threading;
    using System.Windows.Forms;
    //For design time support.
    using System.Drawing.Design;
    using Siemens.Welrator.Hmi.Utah.Common.Base;
    using Siemens.Welrator.Hmi.Utah.Common.Services;
    using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
    using Siemens.Welrator.Hmi.Utah.CrossReference;
    using Siemens.Welrator.Hmi.Utah.Framework.Resources;
    using Siemens.Welrator.Hmi.Utah.Project;

    /// <summary>
    /// Keeps the control out of the designer's component tray. It is built in code by the
    /// constructor and Init, not placed from the toolbox.
    /// </summary>
    [DesignTimeVisible(false)]
    public class ObjectFindView : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl, IView
    {
        /// <summary>
        /// Set true only by ContinueSearchProgress when the options panel's stop flag is raised. It
        /// stops the search methods from overwriting the stop message with the finish message.
        /// </summary>
        internal bool searchAborted = false;
        /// <summary>
        /// Set false when SimpleSearch or AdvancedSearch starts and true just before either one
        /// returns normally.
        /// </summary>
        internal bool searchFinished = false;
        /// <summary>
        /// Resolved once in Init from managerHost. If it stays null, Init creates no child controls
        /// at all, and every method that touches objectFindOption or crossRefGridView would then
        /// fail.
        /// </summary>
        internal CrossReferenceManager crossReferenceManager = null;
        internal CrossRefGridView crossRefGridView = null;
        /// <summary>
        /// Holds base objects only, with no duplicates. Both search entry points return this same
        /// instance, not a copy, so a caller's reference is cleared by the next search.
        /// </summary>
        internal ArrayList foundObjectList = new ArrayList();
        /// <summary>
        /// Besides being the left panel, it supplies NameToTypeNameHash (key to real type full
        /// name), the stop flag, the cancellation token source, the page size and the localized
        /// strings.
        /// </summary>
        internal ObjectFindOption objectFindOption = null;
        /// <summary>
        /// Supplies labelInfo, the status label for every progress and finish message. Nothing in
        /// this class assigns it, so it must be non-null before any search runs.
        /// </summary>
        internal ObjectFindViewWithLabel objectFindViewWithLabel = null;
        internal IContext context = null;
        internal IManagerHost managerHost = null;
        internal ISnapIn inSnapIn = null;
        /// <summary>
        /// These strings are filled by InitStrings at start-up and again on a culture change, so
        /// they follow the current UI language.
        /// </summary>
        internal String strDone = "";
        internal String strObjectsFound = "";
        internal String strSearching = "";
        internal String strStartSearching = "";
        internal String strStopSearching = "";
        /// <summary>
        /// Lets Dispose run its cleanup only once. IView.Close calls Dispose directly, and the
        /// container may call it again later.
        /// </summary>
        bool isDisposed = false;
        /// <summary>
        /// Maps an HmiObjectHandle to the object resolved for it during one search, so repeated
        /// parent walks don't resolve the same handle twice. Lookups that return null are cached as
        /// null too. Each Add is guarded by ContainsKey, because Hashtable.Add throws on a
        /// duplicate key.
        /// </summary>
        Hashtable hashHandleToHmiObject = new Hashtable();
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The setter also scrolls the options panel back to its origin and re-lays it out, so it
        /// needs objectFindOption to exist (Init must have succeeded).
        /// </summary>
        internal int SplitPosition
        {
            get { return splitter1.SplitPosition; }
            set
            {
                splitter1.SplitPosition = value;
                objectFindOption.AutoScrollPosition = new System.Drawing.Point(0, 0);
                objectFindOption.DoResize();
            }
        }

        /// <summary>
        /// The order matters: managerHost must be fetched before Init reads it, and
        /// InitializeComponent must create splitter1 before Init adds it to Controls and docks it.
        /// </summary>
        public  ObjectFindView(IContext context, ISnapIn snapIn, SearchOption searchOption, ITransactionHost transactionHost)
        {
            this.context = context;
            inSnapIn = snapIn;
            managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;
            InitializeComponent();  
            Init(searchOption, transactionHost);
        }

        /// <summary>
        /// Builds the control tree only when a cross-reference manager is found.
        /// OutOfMemoryException is rethrown; any other exception is reported through
        /// HandleException and swallowed, so a failure midway can leave the view partly built.
        /// </summary>
        void Init(SearchOption searchOption, ITransactionHost transactionHost)
        {
            try
            {
                if (crossReferenceManager == null)
                {
                    crossReferenceManager = managerHost[TypeResolver.CrossRefObject] as CrossReferenceManager;
                }

                if (crossReferenceManager != null)
                {
                    // A fresh CrossRefObject bound to the shared manager backs the grid, and the
                    // Find grid type selects the grid's find-result mode.
                    CrossRefObject crossRefObject = new CrossRefObject();
                    crossRefObject.CrossRefManager = crossReferenceManager;
                    crossRefGridView = new CrossRefGridView(context, inSnapIn, crossRefObject, CrossRefGridViewTypes.Find, transactionHost);
                    // The string passed here is an identifier for automated UI tests, used as is.
                    crossRefGridView.SetAutoTestID("CFF1A6FB-4A03-4118-A414-328A55C0A69E");
                    objectFindOption = new ObjectFindOption(this, searchOption);
                    // WinForms docks controls from the end of the collection backwards.
                    // objectFindOption therefore claims the left edge first, the splitter sits to
                    // its right, and the grid fills what is left. Reordering this array moves the
                    // splitter.
                    this.Controls.AddRange(new Control[] { crossRefGridView, splitter1, objectFindOption });
                    objectFindOption.Dock = DockStyle.Left;
                    splitter1.Dock = DockStyle.Left;
                    crossRefGridView.Dock = DockStyle.Fill;
                    // MinSize is the smallest width the splitter lets the left panel shrink to (30
                    // px). MinExtra keeps at least 200 px for the grid.
                    splitter1.MinSize = 30;
                    splitter1.MinExtra = 200;
                    // Called directly so the panels get their first layout before the control is
                    // shown. OnResize passes the null EventArgs on to the base class.
                    this.OnResize(null);
                    this.SetAutotestId("F80ADF93-945B-498b-9101-97B0A260DD21");
                    SetAutotestInfo("Object Find View");
                    // Must come after objectFindOption is created, because InitStrings reads its
                    // localized strings.
                    InitStrings();
                }
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                FindReplaceSnapIn.HandleException("ObjectFindView:Init", this, ex);
            }
        }

        /// <summary>
        /// Reads four resource keys through the options panel. It is called from Init and again
        /// from OnCultureChanged.
        /// </summary>
        void InitStrings()
        {
            strStartSearching = objectFindOption.GetMultiLanguageString("StartSearching");
            strStopSearching = objectFindOption.GetMultiLanguageString("StopSearching");
            strSearching = objectFindOption.GetMultiLanguageString("Searching");
            strDone = objectFindOption.GetMultiLanguageString("Done");
        }

        /// <summary>
        /// After one disposing pass, isDisposed makes later calls return early, before the base
        /// call. A call with disposing false skips the cleanup and the flag and only runs the base
        /// class Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (crossRefGridView != null)
                {
                    // Each child is detached from this container before it is disposed, and its
                    // field is nulled so that later OnResize calls skip it.
                    CrossRefGridView.SafeRemoveControlFromContainer(this, crossRefGridView);
                    crossRefGridView.Dispose();
                    crossRefGridView = null;
                }
                if (objectFindOption != null)
                {
                    CrossRefGridView.SafeRemoveControlFromContainer(this, objectFindOption);
                    objectFindOption.Dispose();
                    objectFindOption = null;
                }
                if (components != null)
                    components.Dispose();

                // References to services and to search state are dropped so that the disposed view
                // no longer holds project objects.
                context = null;
                crossReferenceManager = null;
                if (foundObjectList != null)
                {
                    foundObjectList.Clear();
                    foundObjectList = null;
                }
                if (hashHandleToHmiObject != null)
                {
                    hashHandleToHmiObject.Clear();
                    hashHandleToHmiObject = null;
                }
                inSnapIn = null;
                managerHost = null;
                objectFindViewWithLabel = null;
                isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #region IView Members

        /// <summary>
        /// The view never vetoes closing.
        /// </summary>
        bool IView.CanClose()
        {
            return true;
        }

        bool IView.Close()
        {
            //there is the problem that (at least in Integrated mode) the Dispose is not called for ObjectFindView when the program is closed or when the project saved
            //if user did a "Save As", the status bar of the application remains the same as if the Name Property of project is not changed.
            //only dispose is called when close the searching option frame first in Integration mode,
            //in this case, the project name will be refresh in the application status bar.
            Dispose();
            // Close reports success once Dispose has run.
            return true;
        }

        /// <summary>
        /// The view itself is the control the host embeds.
        /// </summary>
        public Control Control
        {
            get
            {
                return this;
            }
        }

        ISnapIn IView.SnapIn
        {
            get
            {
                return inSnapIn;
            }
        }

        /// <summary>
        /// No services are offered through the view.
        /// </summary>
        IServiceProvider IView.ServiceProvider
        {
            get
            {
                return null;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Sizes the left panel to the full client height and places the grid right after it.
        /// Example: client 408x280 with a 150 px panel puts the grid at (150,0) with size 258x280.
        /// The grid branch reads objectFindOption.Size, which holds because Init creates both
        /// controls together.
        /// </summary>
        protected override void OnResize(EventArgs eventArgs)
        {
            if (objectFindOption != null)
                objectFindOption.Size = new System.Drawing.Size(objectFindOption.Width, this.ClientSize.Height);

            if (crossRefGridView != null)
            {
                crossRefGridView.Location = new System.Drawing.Point(objectFindOption.Size.Width, 0);
                crossRefGridView.Size = new System.Drawing.Size(this.ClientSize.Width - objectFindOption.Size.Width, this.ClientSize.Height);
            }

            base.OnResize(eventArgs);
        }

        /// <summary>
        /// Reloads the local status strings, then lets the options panel relocalize its own
        /// controls.
        /// </summary>
        internal void OnCultureChanged(object sender, HmiObjectEventArgs args)
        {
            InitStrings();
            objectFindOption.OnCultureChanged(sender, args);
        }

        /// <summary>
        /// Reuses the Stop button's click handler with null event args, so closing the frame stops
        /// a search the same way the button does.
        /// </summary>
        internal void StopSearchDueToCloseOfFrame()
        {
            objectFindOption.buttonStopSearch_Click(this, null);
        }

        /// <summary>
        /// Forwards the chosen option set to the options panel.
        /// </summary>
        internal void ShowOption(SearchOption searchOption)
        {
            objectFindOption.ShowOption(searchOption);
        }

        internal void HideSplitter()
        {
            splitter1.Hide();
        }

        internal void ShowSplitter()
        {
            splitter1.Show();
        }

        /// <summary>
        /// Forwards to the options panel, which hides its own option groups.
        /// </summary>
        internal void HideAllOptions()
        {
            objectFindOption.HideAllOptions();
        }

        /// <summary>
        /// Lets callers force the same relayout that a real resize performs.
        /// </summary>
        internal void DoResize()
        {
            OnResize(null);
        }

        /// <summary>
        /// Name-only search over every type in NameToTypeNameHash, skipping deleted and internal
        /// objects. maxNumberOfSteps is the number of types plus two, so 10 types give 12.
        /// </summary>
        internal ArrayList SimpleSearch(string namePattern)
        {
            // The wait cursor is set here and the saved cursor is restored once the search
            // returns.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            searchAborted = false;
            searchFinished = false;
            // Posted with BeginInvoke and not awaited, so the label text and the grid clear run on
            // the label's thread at some later point.
            objectFindViewWithLabel.labelInfo.BeginInvoke((Action)(() =>
            {
                objectFindViewWithLabel.labelInfo.Text = strStartSearching;
                objectFindViewWithLabel.labelInfo.Refresh();
                crossRefGridView.Clear();
            }));

            // The result list and the handle cache start empty, so nothing from the previous
            // search leaks into this one.
            foundObjectList.Clear();
            hashHandleToHmiObject.Clear();

            String filterString = "Deleted=0 AND Internal=0";
            int maxNumberOfSteps = objectFindOption.NameToTypeNameHash.Values.Count + 2;

            // A fresh SearchingOptions carries only the pattern. Every other flag keeps its
            // default, so the date, restriction and reference options don't apply.
            SearchingOptions searchOptions = new SearchingOptions();
            searchOptions.namePattern = namePattern;
            SearchAllTypesInProjectFolder(filterString, searchOptions);

            // An aborted search keeps the stop message that ContinueSearchProgress already posted,
            // instead of the "Done" text.
            if (!searchAborted)
            {
                ShowFinishInfo(maxNumberOfSteps);
            }

            searchFinished = true;
            // The cache is cleared again so that objects resolved during the search are not kept
            // alive afterwards.
            hashHandleToHmiObject.Clear();
            Cursor.Current = currentCursor;
            return foundObjectList;
        }

        /// <summary>
        /// Builds "&lt;Done&gt;. &lt;ObjectsFound&gt;" with the current count. With 5 hits, the
        /// ObjectsFound resource is formatted with "5". The text is built before posting, so the
        /// lambda only assigns it.
        /// </summary>
        private void ShowFinishInfo(int currentStep)
        {
            StringBuilder sb = new StringBuilder(strDone);
            sb.Append(". ");

            MultiLanguageString mlsObjectsFound = new MultiLanguageString("ObjectsFound",
                                                                            typeof(ObjectFindOption),
                                                                            new Object[] { foundObjectList.Count.ToString() });
            sb.Append(mlsObjectsFound.ToString());

            objectFindViewWithLabel.labelInfo.BeginInvoke((Action)(() =>
            {
                objectFindViewWithLabel.labelInfo.Text = sb.ToString();
                objectFindViewWithLabel.labelInfo.Refresh();
            }));
        }

        /// <summary>
        /// Builds an object-store filter from the advanced options and routes it to one of four
        /// search routines, according to the reference, restriction, type and folder options.
        /// </summary>
        internal ArrayList AdvancedSearch(SearchingOptions searchOptions)
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            searchAborted = false;
            searchFinished = false;
            objectFindViewWithLabel.labelInfo.BeginInvoke((Action)(() =>
            {
                objectFindViewWithLabel.labelInfo.Text = strStartSearching;
                objectFindViewWithLabel.labelInfo.Refresh();
                crossRefGridView.Clear();
            }));

            foundObjectList.Clear();
            hashHandleToHmiObject.Clear();

            String filterString = "";
            // Internal objects are always excluded. The deleted-state clause is appended later and
            // depends on the branch taken.
            StringBuilder sb = new StringBuilder("Internal=0");
            int maxNumberOfSteps = 3;

            //handle to restriction option first
            if (searchOptions.ByRefOptionChecked && searchOptions.usedNotExist)
            {
                // Finding references to objects that no longer exist searches deleted objects
                // (Deleted=1) over all types. Date and restriction options are not put into this
                // filter; CheckForReferenceOptions applies them to each referring object instead.
                sb.Append(" AND Deleted=1");
                filterString = sb.ToString();
                SearchAllTypesInProjectFolder(filterString, searchOptions);
            }
            else
            {
                if (searchOptions.DateOptionChecked)
                {
                    // Chooses which timestamp to compare. Example: modified-date mode with an
                    // upper bound builds "Internal=0 AND (LastModified >= '<from>') AND
                    // (LastModified <= '<to>') AND Deleted=0".
                    String datePropertyName = "CreateTime";
                    if (searchOptions.objectCreatedModified == ObjectCreateModifiedDate.ObjectModified)
                        datePropertyName = "LastModified";

                    sb.Append(" AND (");
                    sb.Append(datePropertyName);
                    sb.Append(" >= '");
                    // Dates are written with the invariant culture, so the filter text does not
                    // change with the UI culture.
                    sb.Append(searchOptions.dateFrom.ToString(CultureInfo.InvariantCulture));
                    sb.Append("')");

                    // With IgnoreDateTo the range has no upper bound, and only the from clause is
                    // added.
                    if (!searchOptions.IgnoreDateTo)
                    {
                        sb.Append(" AND (");
                        sb.Append(datePropertyName);
                        sb.Append(" <= '");
                        sb.Append(searchOptions.dateTo.ToString(CultureInfo.InvariantCulture));
                        sb.Append("')");
                    }
                }

                // Appended last in every non-deleted branch, so the date clauses always come
                // before it.
                sb.Append(" AND Deleted=0");
                filterString = sb.ToString();

                // Without restrictions every type in NameToTypeNameHash is searched project-wide.
                if (!searchOptions.RestrictionOptionChecked)
                {
                    maxNumberOfSteps = objectFindOption.NameToTypeNameHash.Values.Count + 2;
                    SearchAllTypesInProjectFolder(filterString, searchOptions);
                }
                else
                {
                    // An empty type name means all types. A null folder means the whole project;
                    // otherwise only that folder's subtree is searched.
                    if (searchOptions.hmiTypeName == String.Empty)//all items
                    {
                        if (searchOptions.GetFolder(context) == null)
                        {
                            maxNumberOfSteps = objectFindOption.NameToTypeNameHash.Values.Count + 2;
                            SearchAllTypesInProjectFolder(filterString, searchOptions);
                        }
                        else
                        {
                            SearchAllTypesInCertainFolder(searchOptions.GetFolder(context), filterString, searchOptions);
                        }
                    }
                    else
                    {
                        // A specific type is searched inside the chosen folder only when a folder
                        // is set and it is not the project root. A null folder or the root falls
                        // back to a project-wide search of that one type.
                        if (searchOptions.GetFolder(context) != null && searchOptions.GetFolder(context).BaseHmiObject != context.Project.BaseHmiObject)
                        {
                            SearchOneTypeInCertainFolder(searchOptions.hmiTypeName, searchOptions.GetFolder(context), filterString, searchOptions);
                        }
                        else
                        {
                            SearchOneTypeInProjectFolder(searchOptions.hmiTypeName, filterString, searchOptions);
                        }
                    }
                }
            }
            // Runs before the finish label is built, so that its count leaves the archived tags
            // out, and also after an aborted search. It works on the final foundObjectList only.
            EliminateArchivedTags(searchOptions);
            // The finish message is skipped after a stop, just as in SimpleSearch.
            if (!searchAborted)
            {
                ShowFinishInfo(maxNumberOfSteps);
            }
            searchFinished = true;
            hashHandleToHmiObject.Clear();
            Cursor.Current = currentCursor;
            return foundObjectList;
        }

        /// <summary>
        /// Applies only when the not-used option is set with no particular referencing type. It
        /// then drops every Tag whose DataLog property holds a non-empty handle. The result of
        /// GetProperty is not checked; a value that is not a handle just keeps the tag.
        /// </summary>
        private void EliminateArchivedTags(SearchingOptions searchOptions)
        {
            if (searchOptions.notUsedExist)
            {
                if (searchOptions.notUsedFindInTypeName == null || searchOptions.notUsedFindInTypeName == String.Empty)
                {
                    //because of the action asynchronous, if property ("DataLog") cannot be obtained, 
                    //the result set("foundObjectList") can be changed at this moment (some tags of archived variable should be eliminated).

                    ArrayList tagCandidates = new ArrayList(foundObjectList.Count);
                    // Matches are collected first and removed in a second loop, because removing
                    // from an ArrayList during its own foreach throws InvalidOperationException.
                    foreach (HmiObject hmiObject in foundObjectList)
                    {
                        if (hmiObject.HmiType == TypeResolver.Tag)
                        {
                            PropertyResults result;
                            object property = hmiObject.GetProperty("DataLog", out result);
                            if (property is HmiObjectHandle && (HmiObjectHandle)property != HmiObjectHandle.Empty)
                            {
                                tagCandidates.Add(hmiObject);
                            }
                        }
                    }

                    foreach (HmiObject hmiObject in tagCandidates)
                    {
                        foundObjectList.Remove(hmiObject);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the final decision for each candidate and adds its base object to objectList.
        /// Without the reference option it adds directly. In deleted-reference mode it adds the
        /// filtered referrers instead of the object. Otherwise it applies the used and not-used
        /// tests on back references.
        /// </summary>
        void CheckForReferenceOptions(SearchingOptions searchOptions, IHmiObject hmiObject, ArrayList objectList)
        {
            if (!searchOptions.ByRefOptionChecked)
            {
                // Deduplicated through Contains, so an object reached along two search paths is
                // listed once.
                if (!objectList.Contains(hmiObject.BaseHmiObject))
                    objectList.Add(hmiObject.BaseHmiObject);
                return;
            }

            if (searchOptions.usedNotExist)
            {
                // In this mode hmiObject is a deleted object, and what gets collected are the live
                // objects that still refer to it.
                if (hmiObject == null)
                    return;

                IHmiObjectReferences references = hmiObject.BackReferences;
                if (references == null)
                    return;

                // Collects each distinct type full name among the back-reference handles, so the
                // enumerator is asked for exactly the types that occur.
                ArrayList typeFullNameList = new ArrayList();
                for (int n = 0; n < references.Count; n++)
                {
                    HmiObjectHandle handle = references[n];
                    if (!typeFullNameList.Contains(handle.HmiTypeFullName))
                        typeFullNameList.Add(handle.HmiTypeFullName);
                }

                String[] typeFullNames = new String[typeFullNameList.Count];
                typeFullNameList.CopyTo(typeFullNames);

                HmiObjectEnumerator enumerator = references.GetHmiObjectEnumerator(typeFullNames,
                                                                                    0,
                                                                                    true,
                                                                                    true,
                                                                                    false,
                                                                                    null);
                while (enumerator.MoveNext())
                {
                    IHmiObject backHmiObject = enumerator.Current as IHmiObject;
                    if (backHmiObject == null)
                        continue;

                    // A referrer is mapped to the object a user would recognize before filtering.
                    // Restriction, date, name and type tests all run on that mapped object, not on
                    // the raw referrer.
                    IHmiObject objectToShow = CrossRefObject.GetObjectToShowUser(backHmiObject, context);
                    if (SatisfyRestrictionOption(objectToShow, searchOptions) && SatisfyDateOption(objectToShow, searchOptions))
                    {
                        string displayName = CrossRefObject.GetDisplayName(objectToShow, context);
                        if (MatchName(displayName, searchOptions))
                        {
                            // Accepted when its type is searchable, or when it is a
                            // TextImageRange, which passes even though it is absent from the type
                            // map.
                            if (objectFindOption.NameToTypeNameHash.ContainsValue(objectToShow.HmiType.FullName)
                                || objectToShow.HmiType.FullName == TypeResolver.TextImageRange.FullName)
                            {
                                if (!objectList.Contains(objectToShow.BaseHmiObject))
                                    objectList.Add(objectToShow.BaseHmiObject);
                            }
                        }
                    }
                }
                // Dispose runs only when the loop completes normally.
                enumerator.Dispose();
                return;
            }

            // Reference option checked with neither used nor not-used selected: nothing is added.
            if (!searchOptions.usedExist && !searchOptions.notUsedExist)
                return;

            if (searchOptions.usedExist && searchOptions.notUsedExist)
            {
                // Both options at once: the object is kept if it passes the used test or the
                // not-used test. notUsed records failure of the used test, and only then is the
                // not-used test applied. With both type names empty, an object with zero back
                // references fails "used", passes "not used" and is added, so every object is
                // kept.
                bool notUsed = false;
                if (hmiObject != null)
                {
                    if (searchOptions.usedFindInTypeName == String.Empty)
                    {
                        if (hmiObject.BackReferences.Count == 0)
                            notUsed = true;
                    }
                    else if (!IsUsedByCertainType(hmiObject, searchOptions.usedFindInTypeName))
                    {
                        notUsed = true;
                    }

                    if (notUsed)
                    {
                        if (searchOptions.notUsedFindInTypeName == "")
                        {
                            if (hmiObject.BackReferences.Count > 0)
                                return;
                        }
                        else if (IsUsedByCertainType(hmiObject, searchOptions.notUsedFindInTypeName))
                        {
                            return;
                        }
                    }
                }
                objectList.Add(hmiObject.BaseHmiObject);
                return;
            }

            // Used only: with no type given, at least one back reference is required; otherwise
            // some referrer, or one of its ancestors, must be of usedFindInTypeName.
            if (searchOptions.usedExist)
            {
                if (searchOptions.usedFindInTypeName == "")
                {
                    if (hmiObject.BackReferences.Count == 0)
                        return;
                }
                else if (!IsUsedByCertainType(hmiObject, searchOptions.usedFindInTypeName))
                {
                    return;
                }
            }
            else if (searchOptions.notUsedExist)
            {
                // Not used only: with no type given, the object must have zero back references;
                // otherwise no referrer chain may reach notUsedFindInTypeName.
                if (searchOptions.notUsedFindInTypeName == String.Empty)
                {
                    if (hmiObject.BackReferences.Count > 0)
                        return;
                }
                else if (IsUsedByCertainType(hmiObject, searchOptions.notUsedFindInTypeName))
                {
                    return;
                }
            }
            // Reached only by objects that passed the used or not-used test above.
            objectList.Add(hmiObject.BaseHmiObject);
        }

        #region SearchAllTypesInProjectFolder

        /// <summary>
        /// Delegate shapes that match LoadObjects and AddListToObjectList, so both can be passed to
        /// ThreadSynchronizer.Invoke with boxed argument arrays.
        /// </summary>
        private delegate IList LoadObjectsPrototype(int startIndex, int count, IHmiObjectMemberSelector memberSelector, bool returnBase, bool loadChildren, bool storeToResults);
        private delegate void AddListToObjectListPrototype(IList list, ArrayList foundObjectList, SearchingOptions searchOption);

        /// <summary>
        /// Sets the "Searching &lt;localized type&gt;" text synchronously, then checks the stop
        /// flag. On a stop it posts a stop message counting the grid's current items rather than
        /// foundObjectList, marks the search aborted and returns false.
        /// </summary>
        private bool ContinueSearchProgress(String hmiTypeName, int currentStep)
        {
            MultiLanguageString mls = new MultiLanguageString("Searching", typeof(ObjectFindOption), new Object[] { GetInternationName(hmiTypeName) });
            objectFindViewWithLabel.labelInfo.Text = mls.ToString();
            objectFindViewWithLabel.labelInfo.Refresh();

            if (objectFindOption.stopSearchFlag)
            {
                StringBuilder sb = new StringBuilder(strStopSearching);
                sb.Append(". ");
                mls = new MultiLanguageString("ObjectsFound", typeof(ObjectFindOption), new Object[] { crossRefGridView.CrossRefObject.ItemList.Count.ToString() });
                sb.Append(mls.ToString());

                objectFindViewWithLabel.labelInfo.BeginInvoke((Action)(() =>
                {
                    objectFindViewWithLabel.labelInfo.Text = sb.ToString();
                    objectFindViewWithLabel.labelInfo.Refresh();
                }));
                searchAborted = true;
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Loads and filters every mapped type project-wide. One MemberSelector holding the filter
        /// string serves all types, and one ThreadSynchronizer is retargeted to each type before
        /// loading.
        /// </summary>
        void SearchAllTypesInProjectFolder(String filterString, SearchingOptions searchOption)
        {
            int stepNo = 0;
            MemberSelector memberSelector = new MemberSelector(
                                                    new ExcludeFilter(false, false, true),
                                                    new Siemens.Welrator.Hmi.Utah.Common.Base.StringFilter(filterString),
                                                    null);

            ThreadSynchronizer threadSynchronizer = new ThreadSynchronizer(
                                                            null,
                                                            context,
                                                            true,
                                                            0,
                                                            null,
                                                            DispatchMessages.DispatchMessagesOnlyIfLocal);

            // Token of the options panel's source. ThrowIfCancellationRequested at the top of each
            // pass throws OperationCanceledException out through the search entry point, while the
            // check after the progress update returns quietly.
            CancellationToken cancellationToken = objectFindOption.searchThreadCancellationTokenSource.Token;

            foreach (string hmiTypeName in objectFindOption.NameToTypeNameHash.Keys)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // No progress text is shown while searching deleted objects for missing
                // references.
                if (!searchOption.ByRefOptionChecked || !searchOption.usedNotExist)
                {
                    ContinueSearchProgress(hmiTypeName, stepNo + 2);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
                // Keys of NameToTypeNameHash are iterated; each value is the real type full name
                // used to find its manager.
                string realTypeName = objectFindOption.NameToTypeNameHash[hmiTypeName] as string;
                // Types without a data-access manager are skipped, and stepNo does not advance for
                // them.
                IHmiObjectManagerDataAccess hmiObjectManager = managerHost[realTypeName] as IHmiObjectManagerDataAccess;
                if (hmiObjectManager != null)
                {
                    System.Type type = Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization.UtahTypeResolver.Resolve(realTypeName);
                    threadSynchronizer.SetSynchronizer(type);
                    try
                    {
                        // Arguments follow the delegate order: startIndex 0, count 0, the
                        // selector, returnBase false, loadChildren false, storeToResults true.
                        LoadObjectsPrototype loadObjectsDelegate = new LoadObjectsPrototype(hmiObjectManager.LoadObjects);
                        IList list = threadSynchronizer.Invoke(hmiObjectManager,
                                                               loadObjectsDelegate,
                                                               new Object[] { 0, 
                                                                              0, 
                                                                              memberSelector, 
                                                                              false, 
                                                                              false, 
                                                                              true } 
                                                                ) as IList;

                        // Filtering also runs through the synchronizer, in the same context as the
                        // load that produced the list.
                        AddListToObjectListPrototype addListToObjectListDelegate = new AddListToObjectListPrototype(AddListToObjectList);
                        threadSynchronizer.Invoke(addListToObjectListDelegate,
                                                  new Object[] { list, 
                                                                 foundObjectList, 
                                                                 searchOption });
                    }
                    catch (System.OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        // A failure on one type is reported and the loop goes on with the next
                        // type, so a single bad manager does not end the search.
                        FindReplaceSnapIn.HandleException("ObjectFindView:SearchAllTypesInProjectFolder", this, ex);
                    }
                    stepNo++;

                }
            }
        }

        #endregion

        /// <summary>
        /// Recursive folder search. Subfolders are searched depth first, and each subfolder is then
        /// offered as a hit itself. Next, each type that the name service allows under the parent
        /// and that is in the type map gets loaded by parent, and container objects among the
        /// results are searched in turn for their contents.
        /// </summary>
        void SearchAllTypesInCertainFolder(IHmiObject parentHmiObject, String filterString, SearchingOptions searchOption)
        {
            //handle to IHmiFolder and get sub object
            if (parentHmiObject is IHmiFolder)
            {
                IHmiFolder hmiFolder = parentHmiObject as IHmiFolder;
                IHmiObjectCollection subFolderCollection = hmiFolder.GetSubHmiObjects(TypeResolver.Folder);
                if (subFolderCollection != null)
                {
                    foreach (IHmiFolder subFolder in subFolderCollection)
                    {
                        SearchAllTypesInCertainFolder(subFolder, filterString, searchOption);
                        AddFolderToObjectList(subFolder, foundObjectList, searchOption);
                    }
                    // The collection is disposed after the loop over it ends.
                    subFolderCollection.Dispose();
                }
            }

            INameService nameService = context.GetService(typeof(INameService)) as INameService;
            // A null enumerator means no type is valid under this parent, and only the subfolder
            // pass above has run.
            IEnumerator allowedTypes = nameService.GetValidHmiTypes(parentHmiObject.Handle);
            if (allowedTypes == null)
                return;

            // Each recursion level builds its own synchronizer, retargeted per allowed type below.
            ThreadSynchronizer threadSynchronizer = new ThreadSynchronizer(
                                                            null,
                                                            context,
                                                            true,
                                                            0,
                                                            null,
                                                            DispatchMessages.DispatchMessagesOnlyIfLocal);
            CancellationToken cancellationToken = objectFindOption.searchThreadCancellationTokenSource.Token;

            allowedTypes.Reset();
            while (allowedTypes.MoveNext())
            {
                cancellationToken.ThrowIfCancellationRequested();
                System.Type allowedType = allowedTypes.Current as System.Type;
                // Only types present in the search map are loaded, which restricts the folder walk
                // to searchable types.
                if (objectFindOption.NameToTypeNameHash.ContainsValue(allowedType.FullName))
                {
                    ContinueSearchProgress(allowedType.FullName, 2);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    IHmiObjectManagerDataAccess hmiObjectManager = managerHost[allowedType] as IHmiObjectManagerDataAccess;
                    if (hmiObjectManager != null)
                    {
                        // ParentSelector limits the load to direct children of parentHmiObject
                        // that also match the filter string.
                        MemberSelector memberSelector = ParentSelector.Create(filterString, parentHmiObject.Handle);
                        threadSynchronizer.SetSynchronizer(allowedType);

                        LoadObjectsPrototype loadObjectsDelegate = new LoadObjectsPrototype(hmiObjectManager.LoadObjects);
                        IList list = threadSynchronizer.Invoke(hmiObjectManager,
                                                               loadObjectsDelegate,
                                                               new Object[] { 0, 
                                                                              0, 
                                                                              memberSelector, 
                                                                              false, 
                                                                              false, 
                                                                              true }
                                                                                ) as IList;

                        // A null list ends this whole level, so the remaining allowed types under
                        // this parent are not visited.
                        if (list == null)
                            return;

                        // Unlike the project-wide search, the filtering here is called directly,
                        // not through the synchronizer.
                        AddListToObjectList(list, foundObjectList, searchOption);

                        foreach (IHmiObject hmiObject in list)
                        {
                            // Recursion happens only into objects that the grid would accept and
                            // that are containers of entries: runtime reports, recipes,
                            // structures, text lists, image lists, screens and screen items.
                            if (CrossRefGridView.CanAddObjectToList(hmiObject, context))
                            {
                                if (hmiObject.HmiType == Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization.UtahTypeResolver.Resolve(".Reports.Runtime.HmiReportRuntime")
                                     || hmiObject.HmiType == TypeResolver.Recipe
                                     || hmiObject.HmiType == TypeResolver.Structure
                                     || hmiObject.HmiType == TypeResolver.TextList
                                     || hmiObject.HmiType == TypeResolver.ImageList
                                     || hmiObject.HmiType == TypeResolver.Screen
                                     || hmiObject.HmiType == TypeResolver.ScreenItem)
                                {
                                    SearchAllTypesInCertainFolder(hmiObject, filterString, searchOption);
                                }
                            }


                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single type, whole project. The type name is both the manager key and the name the
        /// synchronizer type is resolved from. There is no cancellation check here beyond the
        /// progress update.
        /// </summary>
        void SearchOneTypeInProjectFolder(String hmiTypeName, String filterString, SearchingOptions searchOption)
        {
            ContinueSearchProgress(hmiTypeName, 2);
            IHmiObjectManagerDataAccess hmiObjectManager = managerHost[hmiTypeName] as IHmiObjectManagerDataAccess;
            if (hmiObjectManager == null)
                return;

            MemberSelector memberSelector = new MemberSelector(
                                                    new ExcludeFilter(false, false, true),
                                                    new StringFilter(filterString),
                                                    null);

            ThreadSynchronizer threadSynchronizer = new ThreadSynchronizer(
                                                            null,
                                                            context,
                                                            true,
                                                            0,


                                                            null,
                                                            DispatchMessages.DispatchMessagesOnlyIfLocal);
            System.Type type = Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization.UtahTypeResolver.Resolve(hmiTypeName);
            threadSynchronizer.SetSynchronizer(type);

            LoadObjectsPrototype loadObjectsDelegate = new LoadObjectsPrototype(hmiObjectManager.LoadObjects);
            IList list = threadSynchronizer.Invoke(hmiObjectManager,
                                                   loadObjectsDelegate,
                                                   new Object[] { 0, 
                                                                  0, 
                                                                  memberSelector, 
                                                                  false, 
                                                                  false, 
                                                                  true } 
                                                   ) as IList;

            AddListToObjectListPrototype addListToObjectListDelegate = new AddListToObjectListPrototype(AddListToObjectList);
            // The filtering runs through the synchronizer, as in the all-types search.
            threadSynchronizer.Invoke(addListToObjectListDelegate,
                                      new Object[] { list, 
                                                     foundObjectList, 
                                                     searchOption });
        }

        /// <summary>
        /// Entry types live inside containers rather than directly in folders, so they take the
        /// container-first route. Every other type is searched directly under the folder.
        /// </summary>
        void SearchOneTypeInCertainFolder(String hmiTypeName, IHmiObject parentHmiObject, String filterString, SearchingOptions searchOption)
        {
            //special case.
            if (hmiTypeName == TypeResolver.RecipeEntry.FullName
               || hmiTypeName == TypeResolver.StructureEntry.FullName
               || hmiTypeName == TypeResolver.ScreenItem.FullName
               || hmiTypeName == TypeResolver.Curve.FullName
               || hmiTypeName == TypeResolver.XYCurve.FullName
               || hmiTypeName == TypeResolver.YValueAxis.FullName
               || hmiTypeName == TypeResolver.TableColumn.FullName)
            {
                SearchEntryInCertainFolder(hmiTypeName, parentHmiObject, filterString, searchOption, foundObjectList);
                return;
            }

            SearchOneTypeUnderParent(hmiTypeName, parentHmiObject, filterString, searchOption, foundObjectList);
        }

        /// <summary>
        /// Two-stage search: first collect the containers under the folder, then search each
        /// container for the requested entry type with the user's filter. Curves, XY curves, value
        /// axes and table columns take three stages. Example, table columns in folder F: screens in
        /// F, then screen items in each screen, then columns in each item.
        /// </summary>
        void SearchEntryInCertainFolder(String hmiTypeName, IHmiObject parentHmiObject, String filterString, SearchingOptions searchOption, ArrayList objectList)
        {
            ArrayList containerList = new ArrayList(); //store recipes, structures, screens or screen items
            // Default options replace the user's for the container stage, so the user's name, date
            // and reference criteria restrict only the entries, not the containers. The fixed
            // filter still excludes deleted and internal containers.
            SearchingOptions containerSearchingOptions = new SearchingOptions();

            //store into containerList
            if (hmiTypeName == TypeResolver.RecipeEntry.FullName)
            {
                SearchOneTypeUnderParent(TypeResolver.Recipe.FullName, parentHmiObject, "Deleted=0 AND Internal=0", containerSearchingOptions, containerList);
            }
            else if (hmiTypeName == TypeResolver.StructureEntry.FullName)
            {
                SearchOneTypeUnderParent(TypeResolver.Structure.FullName, parentHmiObject, "Deleted=0 AND Internal=0", containerSearchingOptions, containerList);
            }
            else if (hmiTypeName == TypeResolver.ScreenItem.FullName)
            {
                SearchOneTypeUnderParent(TypeResolver.Screen.FullName, parentHmiObject, "Deleted=0 AND Internal=0", containerSearchingOptions, containerList);
            }
            else if (hmiTypeName == TypeResolver.Curve.FullName
                || hmiTypeName == TypeResolver.XYCurve.FullName
                || hmiTypeName == TypeResolver.YValueAxis.FullName
                || hmiTypeName == TypeResolver.TableColumn.FullName)
            {
                ArrayList screenList = new ArrayList();
                SearchOneTypeUnderParent(TypeResolver.Screen.FullName, parentHmiObject, "Deleted=0 AND Internal=0", containerSearchingOptions, screenList);

                foreach (IHmiObject screen in screenList)
                {
                    SearchOneTypeUnderParent(TypeResolver.ScreenItem.FullName, screen, "Deleted=0 AND Internal=0", containerSearchingOptions, containerList);
                }
            }

            // containerList holds the containers, whatever their type; each is searched for the
            // requested type.
            foreach (IHmiObject hmiObject in containerList)
            {
                SearchOneTypeUnderParent(hmiTypeName, hmiObject, filterString, searchOption, objectList);
            }
        }

        /// <summary>
        /// Loads hmiTypeName children of one parent into objectList. A folder parent is first
        /// recursed into subfolder by subfolder, and it must list the type as valid or it
        /// contributes nothing itself. A non-folder parent (a container) skips that check.
        /// </summary>
        void SearchOneTypeUnderParent(String hmiTypeName, IHmiObject parentHmiObject, String filterString, SearchingOptions searchOption, ArrayList objectList)
        {
            ContinueSearchProgress(hmiTypeName, 2);

            IHmiFolder hmiFolder = null;

            if (parentHmiObject.HmiType == TypeResolver.Folder)
            {
                hmiFolder = parentHmiObject as IHmiFolder;

                if (hmiFolder != null)
                {
                    IHmiObjectCollection subFolderCollection = hmiFolder.GetSubHmiObjects(TypeResolver.Folder);
                    if (subFolderCollection != null)
                    {
                        foreach (IHmiFolder subFolder in subFolderCollection)
                        {
                            SearchOneTypeUnderParent(hmiTypeName, subFolder, filterString, searchOption, objectList);
                            if (hmiTypeName == TypeResolver.Folder.FullName)
                            {
                                // When folders themselves are searched, each subfolder is offered
                                // to foundObjectList, not to the objectList parameter.
                                AddFolderToObjectList(subFolder, foundObjectList, searchOption);
                            }
                        }
                        subFolderCollection.Dispose();
                    }
                }

                INameService nameService = context.GetService(typeof(INameService)) as INameService;
                IEnumerator allowedTypes = nameService.GetValidHmiTypes(parentHmiObject.Handle);
                if (allowedTypes == null)
                    return;

                allowedTypes.Reset();
                bool folderContainsHmiTypeName = false;
                while (allowedTypes.MoveNext())
                {
                    // Linear scan of the allowed types. The first full-name match is enough.
                    if ((allowedTypes.Current as System.Type).FullName == hmiTypeName)
                    {
                        folderContainsHmiTypeName = true;
                        break;
                    }
                }
                if (!folderContainsHmiTypeName)
                    return;
            }

            IHmiObjectManagerDataAccess hmiObjectManager = managerHost[hmiTypeName] as IHmiObjectManagerDataAccess;
            if (hmiObjectManager == null)
                return;

            // Restricts the load to direct children of this parent that match the filter.
            MemberSelector memberSelector = ParentSelector.Create(filterString, parentHmiObject.Handle);

            ThreadSynchronizer threadSynchronizer = new ThreadSynchronizer(
                                                            null,
                                                            context,
                                                            true,
                                                            0,
                                                            null,
                                                            DispatchMessages.DispatchMessagesOnlyIfLocal);
            System.Type type = Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization.UtahTypeResolver.Resolve(hmiTypeName);
            threadSynchronizer.SetSynchronizer(type);

            LoadObjectsPrototype loadObjectsDelegate = new LoadObjectsPrototype(hmiObjectManager.LoadObjects);
            IList list = threadSynchronizer.Invoke(hmiObjectManager,
                                                   loadObjectsDelegate,
                                                   new Object[] { 0, 
                                                                  0, 
                                                                  memberSelector, 
                                                                  false, 
                                                                  false, 
                                                                  true } 
                                                                    ) as IList;

            // A null load result adds nothing for this parent.
            if (list == null)
                return;

            AddListToObjectList(list, objectList, searchOption);
        }

        /// <summary>
        /// True when folder is null, meaning no folder restriction, or when walking up from
        /// hmiObject reaches an object with the folder's Id. Example: item, then screen, then
        /// folder F takes three steps. The walk stops with false once a parent resolves to null,
        /// and every resolved parent is cached, nulls included.
        /// </summary>
        bool BelongToFolder(IHmiObject hmiObject, IHmiObject folder)
        {
            if (folder == null)
                return true;

            if (hmiObject == null)
                return false;

            IHmiObject currentObject = hmiObject;

            while (currentObject != null)
            {
                if (currentObject.Id == folder.Id)
                    return true;

                HmiObjectHandle parent = currentObject.Parent;

                if (hashHandleToHmiObject.ContainsKey(parent))
                    currentObject = hashHandleToHmiObject[parent] as IHmiObject;
                else
                {
                    currentObject = parent.GetHmiObject(context);
                    hashHandleToHmiObject.Add(parent, currentObject);
                }
            }

            return false;
        }

        /// <summary>
        /// Both bounds are inclusive; with IgnoreDateTo the range is open at the upper end, as in
        /// the filter string.
        /// </summary>
        bool SatisfyDateOption(IHmiObject hmiObject, SearchingOptions searchOptions)
        {
            // When the date option is unchecked, every object passes.
            if (!searchOptions.DateOptionChecked)
                return true;

            // Uses the same timestamp that AdvancedSearch wrote into the filter string, so
            // referrers found through back references are held to the same range.
            if (searchOptions.objectCreatedModified == ObjectCreateModifiedDate.ObjectCreated)
            {
                if (hmiObject.CreateTime >= searchOptions.dateFrom
                    && (searchOptions.IgnoreDateTo || hmiObject.CreateTime <= searchOptions.dateTo))
                    return true;
            }
            else
            {
                if (hmiObject.LastModified >= searchOptions.dateFrom
                    && (searchOptions.IgnoreDateTo || hmiObject.LastModified <= searchOptions.dateTo))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the type and folder restriction to objects that were not loaded through the
        /// filter, such as back-referencing objects. An empty type name or an empty folder handle
        /// disables that part of the check.
        /// </summary>
        bool SatisfyRestrictionOption(IHmiObject hmiObject, SearchingOptions searchOptions)
        {
            if (!searchOptions.RestrictionOptionChecked)
                return true;

            if (hmiObject == null)
                return false;

            if (searchOptions.hmiTypeName != "")
            {
                if (hmiObject.HmiType.FullName != searchOptions.hmiTypeName)
                    return false;
            }

            if (searchOptions.folderHandle != HmiObjectHandle.Empty)
            {
                HmiObjectHandle folderHandle = searchOptions.folderHandle;
                IHmiObject folder = null;

                if (hashHandleToHmiObject.ContainsKey(folderHandle))
                    folder = hashHandleToHmiObject[folderHandle] as IHmiObject;
                else
                {
                    // The folder is resolved once per search and then served from the cache,
                    // because this runs for every referrer.
                    folder = folderHandle.GetHmiBaseObject(context);
                    hashHandleToHmiObject.Add(folderHandle, folder);
                }

                if (!BelongToFolder(hmiObject, folder))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True when some back-referencing object, or any ancestor of it, has a base type whose
        /// full name equals typeName. Example: a tag used by an item on a screen, with typeName the
        /// screen type: the item does not match, its parent screen does. The outer loop stops after
        /// the first match.
        /// </summary>
        bool IsUsedByCertainType(IHmiObject hmiObject, String typeName)
        {
            bool usedByCertainType = false;
            IHmiObjectReferences references = hmiObject.BackReferences;
            if (references != null)
            {
                ArrayList typeFullNameList = new ArrayList();
                for (int n = 0; n < references.Count; n++)
                {
                    HmiObjectHandle handle = references[n];
                    if (!typeFullNameList.Contains(handle.HmiTypeFullName))
                        typeFullNameList.Add(handle.HmiTypeFullName);
                }


                String[] typeFullNames = new String[typeFullNameList.Count];
                typeFullNameList.CopyTo(typeFullNames);

                HmiObjectEnumerator enumerator = references.GetHmiObjectEnumerator(typeFullNames,
                                                                                    0,
                                                                                    true,
                                                                                    true,
                                                                                    false,
                                                                                    null);
                // The flag test ends the enumeration right after a match, which the inner break
                // alone would not do.
                while (enumerator.MoveNext() && !usedByCertainType)
                {
                    IHmiObject backHmiObject = enumerator.Current as IHmiObject;

                    while (backHmiObject != null)
                    {
                        if (backHmiObject.BaseHmiObject.HmiType.FullName == typeName)
                        {
                            usedByCertainType = true;
                            break;
                        }

                        HmiObjectHandle parent = backHmiObject.Parent;

                        if (hashHandleToHmiObject.ContainsKey(parent))
                            backHmiObject = hashHandleToHmiObject[parent] as IHmiObject;
                        else
                        {
                            backHmiObject = parent.GetHmiBaseObject(context);
                            hashHandleToHmiObject.Add(parent, backHmiObject);
                        }
                    }
                }
                enumerator.Dispose();
            }
            return usedByCertainType;
        }

        /// <summary>
        /// Null entries in a loaded list are skipped.
        /// </summary>
        void AddListToObjectList(IList list, ArrayList objectList, SearchingOptions searchOption)
        {
            foreach (IHmiObject hmiObject in list)
            {
                if (hmiObject != null)
                    AddObjectToObjectList(hmiObject, objectList, searchOption);
            }
        }

        /// <summary>
        /// The gate before CheckForReferenceOptions. Since &amp;&amp; binds tighter than ||, an
        /// object passes either in deleted-reference mode, which skips the name and type tests, or
        /// when its display name matches and its type is mapped. Tag and Alarm folders are dropped,
        /// and other objects must be accepted by the grid.
        /// </summary>
        void AddObjectToObjectList(IHmiObject hmiObject, ArrayList objectList, SearchingOptions searchOption)
        {
            if (objectList.Contains(hmiObject.BaseHmiObject))
                return;

            string displayName = CrossRefObject.GetDisplayName(hmiObject.BaseHmiObject, context);
            if (searchOption.ByRefOptionChecked && searchOption.usedNotExist
                || MatchName(displayName, searchOption) && objectFindOption.NameToTypeNameHash.ContainsValue(hmiObject.HmiType.FullName))
            {
                if (hmiObject.HmiType == TypeResolver.Folder)
                {
                    IHmiFolder folder = hmiObject.BaseHmiObject as IHmiFolder;
                    if (folder.FolderType == FolderTypes.Tag
                        || folder.FolderType == FolderTypes.Alarm)
                    {
                        //not include templates and configuration items.
                        return;
                    }
                }
                else
                {
                    if (objectList.Contains(hmiObject.BaseHmiObject))
                        return;

                    if (!CrossRefGridView.CanAddObjectToList(hmiObject.BaseHmiObject, context))
                        return;
                }

                CheckForReferenceOptions(searchOption, hmiObject.BaseHmiObject, objectList);
            }
        }

        /// <summary>
        /// Folder hits are judged by name and folder type only. Date and reference options are not
        /// applied, and the object is added directly.
        /// </summary>
        void AddFolderToObjectList(IHmiFolder folder, ArrayList objectList, SearchingOptions searchOption)
        {
            if (objectList.Contains(folder.BaseHmiObject))
                return;

            string displayName = CrossRefObject.GetDisplayName(folder.BaseHmiObject, context);
            if (MatchName(displayName, searchOption)
                && folder.FolderType != FolderTypes.Tag
                && folder.FolderType != FolderTypes.Alarm)
            {
                //not include templates and configuration items.
                objectList.Add(folder.BaseHmiObject);
            }
        }

        /// <summary>
        /// Shows the first page. Example: 250 hits at 100 rows per page show items 0 to 99, and
        /// fewer hits than a page show all of them. The grid is cleared first only when
        /// searchFinished is true.
        /// </summary>
        internal void ShowResult(bool searchFinished)
        {
            if (searchFinished)
                crossRefGridView.Clear();
            ArrayList visibleRowObjects = new ArrayList(foundObjectList.GetRange(0, Math.Min(foundObjectList.Count, objectFindOption.CurrentSearchOptions.NumberOfVisibleRowsPerPage)));

            crossRefGridView.CrossRefObject.DoCrossReference(visibleRowObjects);
            crossRefGridView.CollapseAll();
        }

        /// <summary>
        /// Replaces the grid content with the given page, for example when the user pages through
        /// the results.
        /// </summary>
        internal void ShowResult(ArrayList pageItems)
        {
            crossRefGridView.Clear();

            crossRefGridView.CrossRefObject.DoCrossReference(pageItems);
            crossRefGridView.CollapseAll();
        }

        /// <summary>
        /// Relies on FindReplaceSnapIn.FindStringPosition for pattern, case, whole-word and
        /// wildcard handling. Any position of 0 or more counts as a match; in whole-word mode the
        /// position must also lie inside name. Example: a match at 0 in a five-character name is
        /// accepted.
        /// </summary>
        private bool MatchName(String name, SearchingOptions searchOption)
        {
            bool bFound = false;
            String strFoundText = "";
            int iFoundTextPos = FindReplaceSnapIn.FindStringPosition(name, "", searchOption.namePattern, ref strFoundText, searchOption.WholeWordOnly, searchOption.MatchCaseChecked, searchOption.UseWildcardOptionChecked, true);

            if (searchOption.WholeWordOnly)
            {
                if (iFoundTextPos >= 0 && iFoundTextPos < name.Length)
                    bFound = true;
            }
            else
            {
                if (iFoundTextPos >= 0)
                    bFound = true;
            }
            return bFound;
        }

        /// <summary>
        /// Returns the localized type name from the type's manager. It falls back to the name
        /// passed in when there is no host, when the lookup fails or isn't a resource manager, or
        /// when the localized name is null or empty. Exceptions other than OutOfMemoryException are
        /// reported, not rethrown.
        /// </summary>
        internal String GetInternationName(String hmiTypeName)
        {
            String displayName = "";
            if (managerHost != null)
            {
                IHmiObjectManagerResources resourceManager = null;

                try
                {
                    resourceManager = managerHost[hmiTypeName] as IHmiObjectManagerResources;
                }
                catch (System.OutOfMemoryException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    FindReplaceSnapIn.HandleException("ObjectFindView:GetInternationName", this, ex);
                }

                if (resourceManager != null)
                {
                    try
                    {
                        displayName = resourceManager.HmiTypeName;
                    }
                    catch (System.OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (System.Exception ex)
                    {
                        FindReplaceSnapIn.HandleException("ObjectFindView:GetInternationName", this, ex);
                        displayName = "";
                    }
                    if (displayName != null && displayName != String.Empty)
                        return displayName;
                }
            }
            if (displayName == null || displayName == "")
            {
                displayName = hmiTypeName;
            }
            return displayName;
        }
        /// <summary>
        /// Created in InitializeComponent and docked in Init. HideSplitter, ShowSplitter and
        /// SplitPosition act on it.
        /// </summary>
        Splitter splitter1;
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // splitter1
            // 
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(5, 150);
            this.splitter1.TabIndex = 42;
            this.splitter1.TabStop = false;
            // 
            // ObjectFindView
            // 
            this.AutoScroll = true;
            this.Name = "ObjectFindView";
            this.Size = new System.Drawing.Size(408, 280);

        }
        #endregion
    }
}
