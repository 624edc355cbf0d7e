/*
 * Computes and shows cross-references for the selected HMI objects in a grid view inside an edit
 * frame, and also writes the result as XML for reports. The "DoCrossReference" command captures
 * the current focus selection and prefers functions selected in a job editor or function list.
 * DoCrossReference then lazily creates the manager, frame, result object and grid, scans, and
 * shows the frame. ProvideXml reuses those same fields; when no editor frame exists, it first
 * scans from the project's start folder, then writes one Entry per item followed by localized
 * captions. Both paths drive a single named progress dialog of 9 steps, which the scan callbacks
 * advance. After the first run, project and view events are hooked once and forwarded to the
 * result object while a result exists; DoPreDetach unhooks them and releases everything.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Reflection;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml;
using System.Runtime;

using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.CommonForms;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.NodeTreeView;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization;
using Siemens.Welrator.Hmi.Utah.Reports;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Siemens.Welrator.Hmi.Utah.Common.UI.Base;
using Siemens.Welrator.Hmi.Utah.CrossReference.Common; 

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
    /// <summary>
    /// Cross Reference Snap-In
    /// </summary>
    [UtahSnapInAttribute]
    [UtahLocal]
    public class CrossReferenceSnapIn : SnapInBase, IProvideXml
    {
        #region private fields

        /// <summary>
        /// Menu resources are looked up by name in DoCreateResources and released on detach; the
        /// three buttons are switched on only while a view of this snap-in is the selected view.
        /// </summary>
        private IContextMenuResource contextMenu;
        private IMenuItemResource expandAllButton;
        private IMenuItemResource collapseAllButton;
        private IMenuItemResource gotoUsageButton;
        
        /// <summary>
        /// Looked up lazily from ManagerHost under the CrossRefObject type; it is only used to
        /// create crossRefObject.
        /// </summary>
        private CrossReferenceManager crossReferenceManager = null;
        /// <summary>
        /// Last view reported by ViewSelectedEvent, which may be null; the grid commands act only
        /// when its Control is crossRefGridView.
        /// </summary>
        private IView currentView = null;

        /// <summary>
        /// Resolved from the context the first time a cross-reference is requested or the selected
        /// functions are read.
        /// </summary>
        private IGlobalFocusService globalFocusService = null;

        /// <summary>
        /// Snapshot of the global selection, taken at the start of every DoCrossReference command,
        /// together with focusHmiObject below; DoCrossReferenceUseObject falls back to it when no
        /// explicit list is passed.
        /// </summary>
        private ICollection currentSelectedComponents = null;
        private IHmiObject focusHmiObject = null;
        
        /// <summary>
        /// Recreated when null or disposed, cleared before every scan, and also replaced by
        /// OnViewSelectedEvent with the control of a selected cross-reference view.
        /// </summary>
        private CrossRefGridView crossRefGridView = null;

        /// <summary>
        /// Holds the scanned ItemList and is reused across runs; it is set to null when the grid is
        /// disposed, so the next run creates a new one.
        /// </summary>
        private CrossRefObject crossRefObject = null;

        /// <summary>
        /// The "CrossReferenceEditor" frame resource; in ProvideXml, whether it exists decides if a
        /// fresh project scan is run before writing.
        /// </summary>
        private IEditFrame crossRefFrame = null;

        /// <summary>
        /// Resolved from the parent context, not this snap-in's own context, in both scan paths.
        /// </summary>
        private IProgressDialogService progressService = null;

        /// <summary>
        /// English defaults only; the constructor's InitStrings call and later culture changes
        /// overwrite them from the resources.
        /// </summary>
        private string crossRefFrameText = "Cross-Reference";
        private string crossRefProgressFrameText = "Cross-Reference Progress";

        /// <summary>
        /// Status texts shown at progress steps 1, 2 and 9.
        /// </summary>
        private string strFindSelectedObj = "Getting selected objects";
        private string strFindChildrenObj = "Getting children objects";
        private string strDisplayResult = "Displaying results";

        /// <summary>
        /// Key under which one progress dialog is created, initialised, updated and closed; every
        /// progress call in this class passes it.
        /// </summary>
        private string internalNameProgressBar = "CrossReferenceProgressBar";

        /// <summary>
        /// The event manager
        /// </summary>
        protected IEventManager eventManager;

        // The following events are already hooked:
        private bool eventHooked = false;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new CrossReferenceSnapIn.
        /// </summary>
        public CrossReferenceSnapIn() : base()
        {
            InitStrings(); // Make the resources available also in the constructor
        }

        #endregion

        #region Methods : Overrides of SnapInBase

        /// <summary>
        /// Closes the SnapInEditorSnapIn object
        /// </summary>
        protected override PreDetachResult DoPreDetach(bool canCloseQuery)
        {
            // When canCloseQuery is true (a query only), nothing is released and only the base
            // class result is returned.
            if (!canCloseQuery) // means really close the snapin
            {
                // unhooks our events
                UnHookEvents();

                // The frame is released and nulled before the grid is disposed. Disposing the grid
                // raises Disposed, and crossRefGridView_Disposed then finds crossRefFrame null, so
                // it does not release the frame a second time.
                if (crossRefFrame != null)
                {
                    crossRefFrame.Release();
                    crossRefFrame = null;
                }

                // Dispose runs crossRefGridView_Disposed while this field is still set; that
                // handler removes itself and nulls crossRefObject before the field is cleared
                // here.
                if (crossRefGridView != null)
                {
                    crossRefGridView.Dispose();
                    crossRefGridView = null;
                }

                if (collapseAllButton != null)
                {
                    collapseAllButton.Release();
                    collapseAllButton = null;
                }
                if (contextMenu != null)
                {
                    contextMenu.Release();
                    contextMenu = null;
                }

                // Set local references to objects to null.
                // This will leave the objects with noone holding a reference.
                // The garbage collector will take care of disposing these objects.
                crossReferenceManager = null;
                crossRefObject = null;
                currentSelectedComponents = null;
                currentView = null;
                eventManager = null;

                if (expandAllButton != null)
                {
                    expandAllButton.Release();
                    expandAllButton = null;
                }

                focusHmiObject = null;
                globalFocusService = null;

                if (gotoUsageButton != null)
                {
                    gotoUsageButton.Release();
                    gotoUsageButton = null;
                }

                progressService = null;

                // Instruct the resource manager to disposes all of its resources
                IResourceSet resourceSet = this.ResourceManager.GetResourceSet(this.GetType()) as IResourceSet;
                // The resource set is shared per snap-in type, so releasing it frees the menu and
                // frame resources that were created through ResourceManager.
                if (resourceSet != null)
                {
                    resourceSet.ReleaseAll();
                }
            }

            // call the base class last (as parent)
            return base.DoPreDetach(canCloseQuery);
        }

        /// <summary>
        /// Provides the basic resources available to all SnapIn objects of this type.
        /// These resources are allocated once per type and are available to all SnapIn
        /// objects of this type. See ResourceSet and ResourceSets for more details.
        /// This method will do nothing when the provided ResourceManager or ResourceSet
        /// is null.
        /// </summary>
        protected override void DoCreateResources()
        {
            // Create the SnapIn resource.
            this.ResourceManager.CreateResource(this.Context, this);

            //menu
            expandAllButton = ResourceManager.GetResource("menuExpandAll", GetType()) as IMenuItemResource;
            // Each "as" cast leaves the field null when the resource is missing or of another
            // kind; CrossRefToolBar and DoPreDetach check for null before use.
            collapseAllButton = ResourceManager.GetResource("menuCollapseAll", GetType()) as IMenuItemResource;
            gotoUsageButton = ResourceManager.GetResource("menuGotoUsage", GetType()) as IMenuItemResource;
            contextMenu = ResourceManager.GetResource("xRefContextMenu", GetType()) as IContextMenuResource;
            // The buttons start disabled; OnViewSelectedEvent enables them once a view belonging
            // to this snap-in is selected.
            CrossRefToolBar(false);
        }

        /// <summary>
        /// Sets the type responsibility.
        /// </summary>
        protected override void DoSetTypeResponsibility()
        {
            base.DoSetTypeResponsibility();

            // After the base registrations, registers this snap-in with the host for the type
            // resolved from the cross-reference object type name.
            SnapInHost.Add(UtahTypeResolver.Resolve(".CrossReference.CrossRefObject"), this);
        }

        /// <summary>
        /// Indicates whether the SnapIn object wishes to participate in the command for
        /// cross compiling
        /// </summary>
        /// <param name="hmiType">The type of object</param>
        /// <param name="requestedCase">The visibility case requested</param>
        /// <returns>true if the snapin wants to deal with this type, otherwise false</returns>
        public override bool IsVisible(Type hmiType, VisibleCases requestedCase)
        {
            // This snap-in does not overwrite this function.
            return false;
        }
        #endregion

        #region Methods : Command-Handling

         /// <summary>
        /// Handles the command message sent by the sender.
        /// Returns true if the command was handled by the recepient, 
        /// otherwise returns false.
        /// </summary>
        /// <param name="sender">Sender of this command message.</param>
        /// <param name="args">
        /// The appropriate command commandArgs.
        /// </param>
        protected override bool DoCommand(object sender, CommandArgs args)
        {
            // Stays false ("not handled") for unknown command IDs and for the grid commands when
            // the grid is not the active view.
            bool returnValue = false;

            if (args == null)
            {
                return returnValue;
            }

            // GetSelectedFunctions returns null when no function-list view is active or the lookup
            // fails, and a possibly empty list when such a view is active.
            ArrayList functionHandles = null;

            switch (args.CommandID)
            {
                        
                // This case always reports handled, even when the run failed or nothing ran.
                case "DoCrossReference":
                    try
                    {
                        // Cleared first so that a selection from an earlier run is never reused
                        // when the focus service is unavailable.
                        focusHmiObject = null;
                        currentSelectedComponents = null;

                        if (globalFocusService == null)
                        {
                            globalFocusService = this.Context.GetService(typeof(IGlobalFocusService)) as IGlobalFocusService;
                        }
                        if (globalFocusService != null)
                        {
                            // The primary selection is kept only when it is an IHmiObject;
                            // anything else leaves focusHmiObject null.
                            focusHmiObject = globalFocusService.PrimarySelection as IHmiObject;
                            currentSelectedComponents = globalFocusService.GetSelectedComponents();
                        }
                        //if selected is script or function -> use them
                        functionHandles = GetSelectedFunctions();
                        // Null runs on the captured selection, and a non-empty list runs on the
                        // functions. An empty list runs nothing: for example, a job editor active
                        // with no function selected opens no frame and no progress dialog.
                        if (functionHandles == null)
                        {
                            DoCrossReference(null);
                        }
                        else if (functionHandles.Count > 0)
                        {
                            DoCrossReference(functionHandles);
                        }
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory is rethrown; any other failure is logged, and the progress
                        // dialog is closed, because DoCrossReference only closes it on its normal
                        // path.
                        throw;
                    }
                    catch (Exception e)
                    {
                        HandleException(this, e);
                        if ( progressService != null)
                        {
                            progressService.Close(internalNameProgressBar);
                        }
                    }

                    returnValue = true;
                    break;
                case "ExpandAll":
                    // Grid commands act only when the active view is this snap-in's grid.
                    if(crossRefGridView != null && currentView != null && crossRefGridView == currentView.Control as CrossRefGridView)
                    {
                        crossRefGridView.ExpandAll();
                        returnValue = true;
                    }
                    break;
                // Same active-view guard as ExpandAll.
                case "CollapseAll":
                    if(crossRefGridView != null && currentView != null && crossRefGridView == currentView.Control as CrossRefGridView)
                    {
                        crossRefGridView.CollapseAll();
                        returnValue = true;
                    }
                    break;
                // Same active-view guard; navigation to the usage is done by the grid.
                case "GotoUsage":
                    if(crossRefGridView != null && currentView != null && crossRefGridView == currentView.Control as CrossRefGridView)
                    {
                        crossRefGridView.GotoUsage();
                        returnValue = true;
                    }
                    break;
                // Printing is handed to the documentation snap-in. This snap-in only sets the
                // global selection to the object the result was built for, then dispatches
                // OnPrintViewID to it.
                case "PrintCrossReference":

                    //if report objects were build from CR, then find the Parent (selected object)

                        if (crossRefGridView != null && currentView != null && crossRefGridView == currentView.Control as CrossRefGridView)
                        {
                            // Resolves the result's Parent handle to an HMI object and makes that
                            // object the only entry of the global selection.
                            IHmiObject selectedItem = crossRefObject.Parent.GetHmiObject(this.Context);
                            ArrayList selection = new ArrayList();
                            selection.Add(selectedItem);

                            IGlobalSelectionService globalSelectionService = this.Context.GetService(typeof(IGlobalSelectionService)) as IGlobalSelectionService;
                            if (globalSelectionService != null)
                            {
                                globalSelectionService.SetSelectedComponents(selection);
                            }

                            CommandArgs docuArgs = new CommandArgs("OnPrintViewID", "Siemens.Welrator.Hmi.Utah.Reports.Documentation.DocumentationSnapIn", true, null);

                            ICommandRouter commandRouter = this.Context.GetService(typeof(ICommandRouter)) as ICommandRouter;
                            if (commandRouter != null)
                            {
                                // The original sender is passed through, and the router delivers
                                // the documentation command.
                                commandRouter.DispatchCommand(sender, docuArgs);
                            }

                            // Reported as handled only when the grid was the active view;
                            // otherwise the command falls through as unhandled.
                            returnValue = true;
                        }
                        break;
                default:
                    break;
            }

            return returnValue;
        }

        #endregion

        #region Methods :

        /// <summary>
        /// Writes the cross reference of the project as xml file for the reports
        /// </summary>
        /// <param name="Filename">The file to write</param>
        /// <param name="objectHandles">The object handles</param>
        /// <returns>The result</returns>
        public bool ProvideXml(string Filename, IList objectHandles)
        {
            // The file is opened with overwrite (append false), so an existing report file is
            // replaced. The writer is closed on the normal path and when the project scan below
            // fails; another exception thrown after this line leaves the stream open.
            XmlTextWriter xmlTextWriter = new XmlTextWriter(new StreamWriter(Filename,false));
			// Indented output only affects layout; the report reader goes by DatasetPattern and
			// PropertySequence.
			xmlTextWriter.Formatting = Formatting.Indented;
            
            // Root element; every Entry and the Locale element are written inside it.
            xmlTextWriter.WriteStartElement("HmiCrossRef");

            // Only when no editor frame exists is the whole project scanned here. Otherwise the
            // grid and result from the last interactive run are written as they stand.
            crossRefFrame = this.ResourceManager.GetResource("CrossReferenceEditor", this.GetType()) as IEditFrame;
            if (crossRefFrame == null && ManagerHost != null)
            {
                // Both the project manager and the folder manager come from ManagerHost; the main
                // project's start folder becomes the only root of the scan.
                IProjectManager projectManager = ManagerHost[TypeResolver.Project] as IProjectManager;
                if (projectManager != null)
                {
                    IHmiProject hmiProject = projectManager.GetMainProject() as IHmiProject;
                    if (hmiProject != null)
                    {
                        IHmiObject startFolder = ManagerHost[TypeResolver.Folder].GetHmiObject(hmiProject.GuidOfStartFolder);

                        if (progressService == null)
                        {
                            progressService = this.Context.Parent.GetService(typeof(IProgressDialogService)) as IProgressDialogService;
                        }
                        if (progressService != null)
                        {
                            // Same 9-step dialog as the interactive path, starting at step 1.
                            progressService.Create(internalNameProgressBar, crossRefProgressFrameText);
                            progressService.Init(internalNameProgressBar, 9);
                            progressService.Update(internalNameProgressBar, 1, strFindSelectedObj);
                        }
                        try
                        {
                            if (crossReferenceManager == null)
                            {
                                // Lazy lookup, as in DoCrossReference; the result object is
                                // created from it only once.
                                crossReferenceManager = ManagerHost[typeof(CrossRefObject)] as CrossReferenceManager;
                            }
                            if (crossRefObject == null)
                            {
                                crossRefObject = crossReferenceManager.CreateHmiObject(@"CrossReferenceFolder\");
                            }
                            // Subscribed only for the duration of the scan and removed after it.
                            // Removal with a new delegate works because delegates compare by
                            // target and method.
                            crossRefObject.CrossReferenceProgress += new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);

                            // A disposed grid cannot be reused, so a new one is built; its
                            // Disposed handler clears crossRefObject and releases the frame.
                            if (crossRefGridView == null || (crossRefGridView != null && crossRefGridView.IsDisposed))
                            {
                                crossRefGridView = new CrossRefGridView(Context, this, crossRefObject);
                                crossRefGridView.Disposed += new EventHandler(crossRefGridView_Disposed);
                            }
                            // Clears the previous rows and recorded starting objects before the
                            // new scan fills them.
                            crossRefGridView.Clear();
                            crossRefGridView.FindChildObjectsProgress += new FindChildObjectsProgressEventHandler(OnFindChildObjectsProgress);

                            ArrayList selectedObject = new ArrayList();
                            selectedObject.Add(startFolder);
                            // Passing a list bypasses the captured selection; the folder branch of
                            // DoCrossReferenceUseObject expands the start folder into its objects.
                            DoCrossReferenceUseObject(selectedObject);

                            crossRefObject.CrossReferenceProgress -= new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);
                            crossRefGridView.FindChildObjectsProgress -= new FindChildObjectsProgressEventHandler(OnFindChildObjectsProgress);

                            //hook up the events, necessary for deletion, insertion, ...
                            DoMyHookEvents();
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            HandleException(this, e);
                            if ( progressService != null)
                            {
                                progressService.Close(internalNameProgressBar);
                            }
                            // An incomplete scan is no report: the file is closed and the caller told.
                            xmlTextWriter.Close();
                            return false;
                        }

                        // Closed only after a successful scan; the failure path above closes it
                        // itself.
                        if ( progressService != null)
                        {
                            progressService.Close(internalNameProgressBar);
                        }
                    }
                }
            }

            // Items without references are written only when the grid is the active view and
            // currently shows them; otherwise they are skipped.
            bool bShowUnreferencedObjects = false;
            if (crossRefGridView != null && currentView != null && crossRefGridView == currentView.Control as CrossRefGridView)
            {
                bShowUnreferencedObjects = crossRefGridView.IsShowingUnreferencedObjects;
            }

            // Each parent item is refreshed before it is written. If CrossRefDone is false, it
            // runs Update; if it is done but PropertyFilled is false, it only reloads its info.
            // This brings items marked stale by object events up to date.
            foreach (CrossRefParentItem parentItem in crossRefObject.ItemList)
            {
                //update if update necessary
                //
                if (!parentItem.CrossRefDone)
                {
                    parentItem.Update();
                }
                else if (!parentItem.PropertyFilled)
                {
                    parentItem.GetCrossReferenceInfo();
                }

                // Equivalent to "has sub-items or unreferenced items are shown". Example: a parent
                // with 0 sub-items is left out entirely unless bShowUnreferencedObjects is true.
                if (parentItem.SubItems.Count > 0 ||
                    (parentItem.SubItems.Count == 0 && bShowUnreferencedObjects == true))
                {
                    // Parent and children are written as sibling Entry elements; only the Root
                    // attribute marks where a new parent group starts.
                    WriteOneCrossRefItem(parentItem, xmlTextWriter);

                    foreach (CrossRefChildItem item in parentItem.SubItems)
                    {
                        WriteOneCrossRefItem(item, xmlTextWriter);
                    }
                }
            }

            // Placed after all entries inside the root. It reads the grid's starting-objects text,
            // so the grid must exist by this point.
            WriteLocaleInfo(xmlTextWriter);

            // Closes HmiCrossRef; Close also closes the underlying StreamWriter and so the file.
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.Flush();
            xmlTextWriter.Close();

            return true;
        }

        /// <summary>
        /// Write One CrossRef Item in xml format
        /// </summary>
        /// <param name="item">cross reference to be exported</param>
        /// <param name="xmlTextWriter">xmlWriter oject</param>
        
        private void WriteOneCrossRefItem(CrossRefItem item, XmlTextWriter xmlTextWriter)
        {
            // Each Entry holds five elements in the order given by PropertySequence. V is always
            // empty, and DV carries the displayed text.
            xmlTextWriter.WriteStartElement("Entry");

            // Only parent items get Root="Yes"; child entries carry no Root attribute at all.
            if (item is CrossRefParentItem)
            {
                xmlTextWriter.WriteAttributeString("Root", "Yes");
            }

            xmlTextWriter.WriteStartElement("Name");
            xmlTextWriter.WriteAttributeString("V", ""); // no real value present
            xmlTextWriter.WriteAttributeString("DV", item.Name);
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("NameOfProperty");
            xmlTextWriter.WriteAttributeString("V", ""); // no real value present
            // Parents have no property name, so DV is written empty to keep all five columns
            // present.
            if (item is CrossRefParentItem)
            {
                xmlTextWriter.WriteAttributeString("DV", "");
            }
            else
            {
                CrossRefChildItem child = item as CrossRefChildItem;
                // For children, DV carries the name of the property through which the object is
                // referenced.
                xmlTextWriter.WriteAttributeString("DV", child.NameOfProperty);
            }
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("Path");
            xmlTextWriter.WriteAttributeString("V", ""); // no real value present
		    xmlTextWriter.WriteAttributeString("DV", item.Path);
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("InfoText");
            xmlTextWriter.WriteAttributeString("V", ""); // no real value present
            xmlTextWriter.WriteAttributeString("DV", item.InfoText);
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("Comment");
            xmlTextWriter.WriteAttributeString("V", ""); // no real value present
            xmlTextWriter.WriteAttributeString("DV", item.Comment);
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Write locale information in xml format
        /// </summary>
        /// <param name="xmlTextWriter">xmlTextWriter object</param>
        /// 
        private void WriteLocaleInfo(XmlTextWriter xmlTextWriter)
        {
            // Language is the current thread culture name, such as "de-DE". The column captions
            // are read from the grid's resources; the title and subtitle are read from this
            // snap-in's resources.
            xmlTextWriter.WriteStartElement("Locale");
            CultureInfo currentCI = Thread.CurrentThread.CurrentCulture;

            xmlTextWriter.WriteAttributeString("Language", currentCI.Name);

            xmlTextWriter.WriteStartElement("Name");
            // Each caption element repeats a column name from the entries, with the localized
            // caption in DN.
            MultiLanguageString multiLanguageString = new MultiLanguageString("NameCaption", typeof(CrossRefGridView));
            xmlTextWriter.WriteAttributeString("DN",  multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("NameOfProperty");
            multiLanguageString = new MultiLanguageString("NameOfPropertyCaption", typeof(CrossRefGridView));
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("Path");
            multiLanguageString = new MultiLanguageString("PathCaption", typeof(CrossRefGridView));
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("InfoText");
            multiLanguageString = new MultiLanguageString("InfoTextCaption", typeof(CrossRefGridView));
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("Comment");
            multiLanguageString = new MultiLanguageString("CommentCaption", typeof(CrossRefGridView));
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("Title");
            multiLanguageString = new MultiLanguageString("CrossReferenceTitleText", typeof(CrossReferenceSnapIn));
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();

            xmlTextWriter.WriteStartElement("SubTitle");
            // Formats the "CrossRefFor" text with the grid's starting-objects string as its single
            // argument, the same value shown as info text after an interactive run.
            multiLanguageString = new MultiLanguageString("CrossRefFor", typeof(CrossReferenceSnapIn), new object[1] { crossRefGridView.StartingObjectsString });
            xmlTextWriter.WriteAttributeString("DN", multiLanguageString.ToString());
            xmlTextWriter.WriteEndElement();           
        }
 
        /// <summary>
        /// Gets the pattern of dataset we want to access (based on XPath definitions.
        /// </summary>
        public string DatasetPattern
        {
            // XPath matching every child element of every Entry under the root, that is, the five
            // column elements written per item.
            get { return "HmiCrossRef/Entry/*"; }
        }

        /// <summary>
        /// Gets a valid property sequence. This one will indicate which properties which are marked with &lt;Check&gt; are separated from each other in the database.
        /// </summary>
        public string PropertySequence
        {
            // Same names and order as the elements that WriteOneCrossRefItem writes inside each
            // Entry.
            get { return "Name;NameOfProperty;Path;InfoText;Comment"; }
        }       

        /// <summary>
        /// DoCrossReference
        /// </summary>
        /// <param name="scriptHandles"></param>

        private void DoCrossReference(ArrayList scriptHandles)
        {
            // Resolved lazily from the parent context; when no service is found, all progress
            // calls below are skipped.
            if (progressService == null)
            {
                progressService = this.Context.Parent.GetService(typeof(IProgressDialogService)) as IProgressDialogService;
            }
            if (progressService != null)
            {
                // Nine steps: 1 is selection, 2 is child lookup, 3 to 8 are scan percentages, and
                // 9 is display.
                progressService.Create(internalNameProgressBar, crossRefProgressFrameText);
                progressService.Init(internalNameProgressBar, 9);
                progressService.Update(internalNameProgressBar, 1, strFindSelectedObj);
            }

            if (crossReferenceManager == null)
            {
                crossReferenceManager = ManagerHost[typeof(CrossRefObject)] as CrossReferenceManager;
            }

            // Get some resources.
            crossRefFrame = this.ResourceManager.GetResource("CrossReferenceEditor", this.GetType()) as IEditFrame;
            // Created on the first run, and again after the grid's Disposed handler has released
            // and removed the previous frame.
            if (crossRefFrame == null)
            {
                crossRefFrame = this.ResourceManager.CreateResource("CrossReferenceEditor", ResourceType.EditFrame,
                    "", this.GetType()) as IEditFrame;
            }

            // Reused across runs; after a grid disposal it is null again, so a new one is created
            // here.
            if (crossRefObject == null)
            {
                crossRefObject = crossReferenceManager.CreateHmiObject(@"CrossReferenceFolder\");
            }
            crossRefObject.CrossReferenceProgress += new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);

            // Rebuilt when closed; the Disposed hook keeps crossRefObject and the frame in step
            // with the grid's lifetime.
            if (crossRefGridView == null || (crossRefGridView != null && crossRefGridView.IsDisposed))
            {
                crossRefGridView = new CrossRefGridView(Context, this, crossRefObject);
                crossRefGridView.Disposed += new EventHandler(crossRefGridView_Disposed);
            }
            crossRefGridView.Clear();
            crossRefGridView.FindChildObjectsProgress += new FindChildObjectsProgressEventHandler(OnFindChildObjectsProgress);

            //hook up the events, necessary for deletion, insertion, ...
            DoMyHookEvents();

            // Selected functions are resolved to their base objects, recorded as starting objects
            // and scanned directly, without any child lookup. Otherwise the selection path is
            // used.
            if (scriptHandles != null)
            {
                ArrayList listOfheaders = new ArrayList();
                foreach (HmiObjectHandle handle in scriptHandles)
                {
                    IHmiObject functionObject = handle.GetHmiObject(this.Context);
                    listOfheaders.Add(functionObject.BaseHmiObject);

                    crossRefGridView.RecordSelectedObject(functionObject.BaseHmiObject);
                }
                crossRefObject.DoCrossReference(listOfheaders);
            }
            else
            {
                // Null makes DoCrossReferenceUseObject use the selection snapshot, then
                // focusHmiObject.
                DoCrossReferenceUseObject(null);
            }

            if (progressService != null)
            {
                // Step 9 marks the scan as finished and the result being shown.
                progressService.Update(internalNameProgressBar, 9, strDisplayResult);
            }

            // A frame that already has a FolderFrame was shown before, so it only gets the new
            // view and its tab is brought to front.
            if (crossRefFrame.FolderFrame != null)
            {
                crossRefFrame.SetView(crossRefGridView);
                crossRefFrame.SelectTab();

                crossRefFrame.Visible = true;
            }
            else
            {
                // Guards against a resource lookup that yielded null, so the frame always gets a
                // title.
                if (crossRefFrameText == null)
                {
                    crossRefFrameText = "Cross-Reference";
                }
                crossRefFrame.Text = crossRefFrameText;
                // On first display the result object becomes the frame's folder, which marks the
                // frame as initialised for later runs.
                crossRefFrame.FolderFrame = crossRefObject;

                crossRefFrame.SetView(crossRefGridView);
                crossRefFrame.Visible = true;
            }

            // Progress handlers are detached before the dialog closes, so later object-event
            // updates do not report into a closed dialog.
            crossRefObject.CrossReferenceProgress -= new CrossReferenceProgressEventHandler(OnCrossReferenceProgress);
            crossRefGridView.FindChildObjectsProgress -= new FindChildObjectsProgressEventHandler(OnFindChildObjectsProgress);
            if (progressService != null)
            {
                progressService.Close(internalNameProgressBar);
            }

            // Rows are expanded after display, and the info text names the objects the scan
            // started from.
            crossRefGridView.ExpandAll();

            MultiLanguageString text = new MultiLanguageString("CrossRefForInfo", typeof(CrossReferenceSnapIn), new object[1] { crossRefGridView.StartingObjectsString });
            crossRefGridView.InfoText = text.ToString();
        }

        /// <summary>
        /// callback function for reporting current position (percentage value of scanning all components)
        /// </summary>

        private void OnCrossReferenceProgress(object sender, CrossReferenceProgressEventArgs args)
        {
            // Maps 0–100 percent onto steps 3 to 8 by integer division. For example, 0% gives 3,
            // 45% gives 2 + 3 = 5, and 100% gives 8, which leaves step 9 for display.
            if (progressService != null)
            {
                MultiLanguageString text = new MultiLanguageString("strDoCrossReference", typeof(CrossReferenceSnapIn), new object[1] { args.Percentage.ToString() + "%" });
                progressService.Update(internalNameProgressBar, ((args.Percentage / 20) + 3), text.ToString());
            }
        }

        /// <summary>
        /// call back function for reporting progress GetChildObject
        /// </summary>
        private void OnFindChildObjectsProgress(object sender, FindChildObjectsProgressEventArgs args)
        {
            // Child lookup always reports step 2, with the text supplied by the grid.
            if (progressService != null)
            {
                progressService.Update(internalNameProgressBar, 2, args.StringFindingChildren);
            }
        }

        /// <summary>
        /// Do Cross Reference from an existing object
        /// (used also internally in ProvideXml)
        /// </summary>
        /// <param name="listOfObjects"></param>
       
        private void DoCrossReferenceUseObject(ArrayList listOfObjects)
        {
            // An explicit list wins; ProvideXml passes the start folder here. A null list means
            // the selection captured by the last DoCrossReference command.
            ICollection selectedObjects = listOfObjects;
            if (selectedObjects == null)
            {
                selectedObjects = currentSelectedComponents;
            }

            // Collects the base objects to scan; the grid's lookup methods append folder contents
            // and child objects to it.
            ArrayList rootSelectedObjects = new ArrayList();

            if (progressService != null)
            {
                progressService.Update(internalNameProgressBar, 2, strFindChildrenObj);
            }

            // A non-empty selection is used in full. If it is null or empty, the focus object is
            // tried instead, first as a folder and then as a single object.
            if (selectedObjects != null && selectedObjects.Count > 0)
            {
                IEnumerator enumerator = selectedObjects.GetEnumerator();
                if (enumerator != null)
                {
                    enumerator.Reset();
                    //test every selected object
                    //handle_folder, pdl object and real object
                    while (enumerator.MoveNext())
                    {
                        object obj = enumerator.Current;
                        // The folder test comes first, so an object that is both a folder and an
                        // HMI object is expanded as a folder and is not type-checked.
                        if (obj is IHmiFolder)
                        {
                            IHmiFolder folder = obj as IHmiFolder;

                            crossRefGridView.GetHmiObjectsInFolder(folder, rootSelectedObjects);
                            crossRefGridView.RecordSelectedObject(folder.BaseHmiObject);
                        }
                        else if (obj is IHmiObject)
                        {
                            IHmiObject hmiObject = (IHmiObject)obj;
                            // Non-folder objects are scanned only when their type is
                            // cross-referenceable; the object itself is added first, then its
                            // children.
                            if (CrossRefObject.IsCrossReferenceableType(hmiObject.BaseHmiObject.HmiType, this.Context))
                            {
                                rootSelectedObjects.Add(hmiObject.BaseHmiObject);
                                crossRefGridView.GetChildHmiObjects(hmiObject, rootSelectedObjects);
                                crossRefGridView.RecordSelectedObject(hmiObject.BaseHmiObject);
                            }
                        }
                        else
                        {
                            // Screen item views count only through an IUtahSite that has an HMI
                            // object. Only that base object is added, without its children.
                            IScreenItemView screenItemView = obj as IScreenItemView;
                            if ((screenItemView != null) && (screenItemView.Site is IUtahSite))
                            {
                                IUtahSite utahSite = (IUtahSite)screenItemView.Site;
                                if ((utahSite != null) && (utahSite.HmiObject != null) &&
                                     CrossRefObject.IsCrossReferenceableType(utahSite.HmiObject.BaseHmiObject.HmiType, this.Context))
                                {
                                    rootSelectedObjects.Add( utahSite.HmiObject.BaseHmiObject);
                                    crossRefGridView.RecordSelectedObject(utahSite.HmiObject.BaseHmiObject);
                                }
                            }
                        }
                    } //while
                }

                // Step 3 at 0% just before the scan. The scan runs even when no selected element
                // qualified and the root list is empty.
                if (progressService != null)
                {
                    MultiLanguageString text = new MultiLanguageString("strDoCrossReference", typeof(CrossReferenceSnapIn), new object[1] { "0%" });
                    progressService.Update(internalNameProgressBar,  3, text.ToString());
                }
                crossRefObject.DoCrossReference(rootSelectedObjects);
            }
            else if (focusHmiObject is IHmiFolder)
            {
                //right-click a node, focusHmiObject = serverData
                IHmiFolder folder = focusHmiObject as IHmiFolder;
                // Reached for a right-clicked folder node when no selection was captured; the
                // folder's objects become the roots.
                crossRefGridView.GetHmiObjectsInFolder(folder, rootSelectedObjects);

                if (progressService != null)
                {
                    MultiLanguageString text = new MultiLanguageString("strDoCrossReference", typeof(CrossReferenceSnapIn), new object[1] { "0%" });
                    progressService.Update(internalNameProgressBar, 3, text.ToString());
                }
                crossRefObject.DoCrossReference(rootSelectedObjects);
                crossRefGridView.RecordSelectedObject(folder.BaseHmiObject);
            }
            else if (focusHmiObject != null && 
                     CrossRefObject.IsCrossReferenceableType(focusHmiObject.BaseHmiObject.HmiType, this.Context))
            {
                if (progressService != null)
                {
                    MultiLanguageString text = new MultiLanguageString("strDoCrossReference", typeof(CrossReferenceSnapIn), new object[1] { "0%" });
                    progressService.Update(internalNameProgressBar, 3, text.ToString());
                }

                // Here the children are added before the object itself, the reverse of the order
                // used in the selection branch.
                crossRefGridView.GetChildHmiObjects(focusHmiObject, rootSelectedObjects);
                rootSelectedObjects.Add(focusHmiObject.BaseHmiObject);
                crossRefObject.DoCrossReference(rootSelectedObjects);
                crossRefGridView.RecordSelectedObject(focusHmiObject.BaseHmiObject);
            }
        }       

        /// <summary>
        /// Clean Up when cross ref frame closed
        /// </summary>
        private void crossRefGridView_Disposed(object sender, EventArgs args)
        {
            // Runs whenever the grid is disposed, including from DoPreDetach, where crossRefFrame
            // is already null.
            if (crossRefGridView != null)
            {
                // Unsubscribed first, so a repeated Dispose call does not run this cleanup again.
                crossRefGridView.Disposed -= new EventHandler(crossRefGridView_Disposed);

                // The grid disposed its result object with it, so the next run creates a new one.
                crossRefObject = null;

                // triggered to release the crossRefFrame editor resource
                if (crossRefFrame != null)
                {
                    // The frame is released and also removed from the resource manager by its ID.
                    // crossRefFrame keeps pointing at the released frame until the next run looks
                    // the resource up again.
                    crossRefFrame.Release();

                    // Also remove the resource from the resource manager as it has been anchored.
                    IResourceManager resourceManager = this.Context.GetService(typeof(IResourceManager))
                        as IResourceManager;
                    if (resourceManager != null)
                    {
                        resourceManager.RemoveResource(crossRefFrame.ID, this.GetType());
                    }
                }                
            }
        }

        #endregion

        #region Event-Handler

        /// <summary>
        /// Hooks up all event handlers
        /// </summary>

        private void DoMyHookEvents()
        {
            // eventHooked makes this a one-time subscription, although DoCrossReference and
            // ProvideXml call it on every run.
            if (eventHooked)
            {
                return;
            }
            
            // View selection is taken from this snap-in's EventManager with local promotion; it
            // enables the toolbar and tracks currentView.
            IEvent eventViewSelected = EventManager.GetEvent("ViewSelectedEvent", true, EventPromoteFlags.Local);
            if (eventViewSelected != null)
            {
                // The Targets method retrieves the multicast event handler delegate.
                // We must cast it to the correct delegate type and add our event handler.
                eventViewSelected.Targets += new ViewSelectedEventHandler(OnViewSelectedEvent);
            }

            // Culture changes are subscribed on the event manager resolved from the parent
            // context, with ancestor promotion, and not on this snap-in's own EventManager.
            if (eventManager == null)
            {
                eventManager = (IEventManager)this.Context.Parent.GetService(typeof(IEventManager));
            }

            if (eventManager != null)
            {
                IEvent eventGlobalCultureChanged;
                eventGlobalCultureChanged = eventManager.GetEvent("CultureChanged", true, EventPromoteFlags.Ancestors);
                if (eventGlobalCultureChanged != null)
                {
                    eventGlobalCultureChanged.Targets += new HmiObjectEventHandler(OnCultureChanged);
                }
            }

            // The four project events are forwarded by the On... handlers below to the result
            // object, which keeps the shown cross-reference up to date.
            EventManager["ObjectChanged"].Targets += new ObjectChangedEventHandler(this.OnObjectChanged);

            EventManager["ObjectDeleted"].Targets += new HmiObjectEventHandler(this.OnObjectDeleted);

            EventManager["ObjectRenamed"].Targets += new ObjectRenamedEventHandler(this.OnObjectRenamed);

            EventManager["ObjectCreated"].Targets += new HmiObjectEventHandler(this.OnObjectCreated);

            eventHooked = true;
        }

        /// <summary>
        /// Unhooks all event handlers
        /// </summary>
        protected void UnHookEvents()
        {
            // Does nothing unless DoMyHookEvents has run; each event is looked up again and
            // skipped when absent.
            if (!eventHooked)
            {
                return;
            }
            IEvent hookedEvent = EventManager.GetEvent("ViewSelectedEvent", false, EventPromoteFlags.Local);
            if (hookedEvent != null)
            {
                // The Targets method retrieves the multicast event handler delegate.
                // We must cast it to the correct delegate type and remove our event handler.
                hookedEvent.Targets -= new ViewSelectedEventHandler(OnViewSelectedEvent);
            }
            // The culture-change handler can only be removed when the parent event manager was
            // resolved during hooking; DoPreDetach nulls it only after this call.
            if (eventManager != null)
            {
                IEvent eventGlobalCultureChanged;
                eventGlobalCultureChanged = eventManager.GetEvent("CultureChanged", true, EventPromoteFlags.Ancestors);
                if (eventGlobalCultureChanged != null)
                {
                    eventGlobalCultureChanged.Targets -= new HmiObjectEventHandler(OnCultureChanged);
                }
            }
            hookedEvent = EventManager["ObjectChanged"];
            if (hookedEvent != null)
            {
                hookedEvent.Targets -= new ObjectChangedEventHandler(OnObjectChanged);
            }

            hookedEvent = EventManager["ObjectDeleted"];
            if (hookedEvent != null)
            {
                hookedEvent.Targets -= new HmiObjectEventHandler(OnObjectDeleted);
            }

            hookedEvent = EventManager["ObjectRenamed"];
            if (hookedEvent != null)
            {
                hookedEvent.Targets -= new ObjectRenamedEventHandler(OnObjectRenamed);
            }

            hookedEvent = EventManager["ObjectCreated"];
            if (hookedEvent != null)
            {
                hookedEvent.Targets -= new HmiObjectEventHandler(OnObjectCreated);
            }
        }

        /// <summary>
        /// Called when language changed.
        /// Defines the string for the editor frame title
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="args">The hmi object event args</param>
        protected virtual void OnCultureChanged(object sender, HmiObjectEventArgs args)
        {
            // Reloads all UI strings, then retitles an existing frame. A progress dialog that is
            // already open keeps its old texts.
            InitStrings();
            if (crossRefFrame != null)
            {
                if (crossRefFrameText == null)
                {
                    crossRefFrameText = "Cross-Reference";
                }
                crossRefFrame.Text = crossRefFrameText;
            }
        }

        /// <summary>
        /// Fill all UI-strings with values from the resources
        /// </summary>
        private void InitStrings()
        {
            // Resource IDs for the frame title, progress title and the status texts of steps 1, 2
            // and 9.
            crossRefFrameText = GetMultiLanguageString("CrossReferenceTitleText");
            crossRefProgressFrameText = GetMultiLanguageString("crossRefProgressFrameText");
            strFindSelectedObj = GetMultiLanguageString("strFindSelectedObj");
            strFindChildrenObj = GetMultiLanguageString("strFindChildrenObj");
            strDisplayResult = GetMultiLanguageString("strDisplayResult");
        }
      
        /// <summary>
        /// Called when object changed.
        /// Call the crossRefObject function OnObjectChanged()
        /// </summary>
        /// <param name="source">The group source</param>
        /// <param name="eventArgs">The object changed event args</param>

        private void OnObjectChanged(object source, ObjectChangedEventArgs eventArgs)
        {
            // Forwarded only while a frame, a live grid and a non-empty result exist, since
            // otherwise there is nothing shown to update. Failures are logged and do not propagate
            // back to the event source.
            if ((crossRefFrame != null) &&
                (crossRefGridView != null) && (!crossRefGridView.IsDisposed) &&
                (crossRefObject != null) && (crossRefObject.ItemList.Count > 0))
            {
                 try
                  {
                        crossRefObject.OnObjectChanged(source, eventArgs);
                  }
                  catch (OutOfMemoryException)
                  {
                            throw;
                  }
                  catch( Exception e)
                  {
                        HandleException(this, e);
                  }
            }
        }

        /// <summary>
        /// Called when object deleted.
        /// Call the crossRefObject function OnObjectDeleted()
        /// </summary>
        /// <param name="source">Caller of this function</param>
        /// <param name="eventArgs">The hmi object event args</param>
        private void OnObjectDeleted(object source, HmiObjectEventArgs eventArgs)
        {
            // Same guard and error handling as OnObjectChanged, forwarding deletions.
            if ((crossRefFrame != null) &&
                (crossRefGridView != null) && (!crossRefGridView.IsDisposed) &&
                (crossRefObject != null) && (crossRefObject.ItemList.Count > 0))
            {
                 try
                  {
                        crossRefObject.OnObjectDeleted(source, eventArgs);
                  }
                  catch (OutOfMemoryException)
                  {
                            throw;
                  }
                  catch( Exception e)
                  {
                        HandleException(this, e);
                  }
            }
        }

        /// <summary>
        /// Called when an object was renamed.
        /// Call the crossRefObject function OnObjectRenamed()
        /// </summary>
        /// <param name="source">Caller of this function</param>
        /// <param name="eventArgs">The object renamed event args</param>
        private void OnObjectRenamed(object source,  ObjectRenamedEventArgs eventArgs)
        {
            // Same guard and error handling as OnObjectChanged, forwarding renames.
            if ((crossRefFrame != null) &&
                (crossRefGridView != null) && (!crossRefGridView.IsDisposed) &&
                (crossRefObject != null) && (crossRefObject.ItemList.Count > 0))
            {
                 try
                  {
                        crossRefObject.OnObjectRenamed(source, eventArgs);
                  }
                  catch (OutOfMemoryException)
                  {
                            throw;
                  }
                  catch( Exception e)
                  {
                        HandleException(this, e);
                  }
            }
        }

        /// <summary>
        /// Called when an object was created.
        /// Call the crossRefObject function OnObjectCreated()
        /// </summary>
        /// <param name="source">Caller of this function</param>
        /// <param name="eventArgs">The hmi object event args</param>

        private void OnObjectCreated(object source, HmiObjectEventArgs eventArgs)
        {
            // Same guard and error handling as OnObjectChanged, forwarding creations.
            if ((crossRefFrame != null) &&
                (crossRefGridView != null) && (!crossRefGridView.IsDisposed) &&
                (crossRefObject != null) && (crossRefObject.ItemList.Count > 0))
            {
                 try
                  {
                        crossRefObject.OnObjectCreated(source, eventArgs);
                  }
                  catch (OutOfMemoryException)
                  {
                            throw;
                  }
                  catch( Exception e)
                  {
                        HandleException(this, e);
                  }
            }
        }

        #endregion
        
        #region Toolbar
        
        /// <summary>
        /// Switches the three command buttons together; each one is skipped when its resource
        /// lookup failed. The context menu is not affected.
        /// </summary>
        private void CrossRefToolBar(bool enabled)
        {
              if (expandAllButton != null)
              {
                  expandAllButton.Enabled = enabled;
              }
              if (collapseAllButton != null)
              {
                  collapseAllButton.Enabled = enabled;
              }
              if (gotoUsageButton != null)
              {
                  gotoUsageButton.Enabled = enabled;
              }
        }
        
        #endregion
 
        /// <summary>
        /// Called by focus service when view selection changed.
        ///  Call Cross Reference tool bar
        /// </summary>
        /// <param name="sender">Caller of this function</param>
        /// <param name="eventArgs">The view selected event args</param>
       	private void OnViewSelectedEvent( object sender, ViewSelectedEventArgs eventArgs)
        {
            try
            {
                // Every selection is stored, even a null view or one from another snap-in, so the
                // grid command guards compare against the current view.
                currentView = eventArgs.SelectedView;
                
                // A null view, or one without a snap-in, leaves the toolbar state as it was.
                if ((currentView != null) && (currentView.SnapIn != null))
                {
                    // Exact type comparison, so views of a snap-in derived from this class count
                    // as foreign and disable the toolbar.
                    if (currentView.SnapIn.GetType() == typeof(CrossReferenceSnapIn))
                    {
                        // The selected cross-reference view's control becomes the grid; an
                        // explicit cast of another control type throws and is logged below.
                        crossRefGridView = (CrossRefGridView)currentView.Control;
                        CrossRefToolBar(true);
                        if (crossRefGridView != null)
                        {
                            crossRefGridView.UpdateMenuItems();
                        }
                    }
                    else
                    {
                        CrossRefToolBar(false);
                    }
                }     
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                HandleException(this, e);
            }
        }

        #region private methods
        
        /// <summary>
        /// function for Log2File
        /// (also accessed by class CrossReferenceObject)
        /// </summary>
        internal static void HandleException(object caller, Exception ex)
        {
            // Writes the caller and exception to the log file through the diagnosis error service;
            // nothing is shown to the user.
            SystemDiagnosis.ErrorService.AddMessageToLogFile(caller, ex);
        }


        /// <summary>
        /// Checked Scheduler and Identline, whether a function/script selected
        /// </summary>
        private ArrayList GetSelectedFunctions()
        {
           // Stays null unless the active view is a job editor or a property view whose first
           // sheet control is a function list.
           ArrayList selectedFunctions = null;
           try
           {
                if (globalFocusService == null)
                {
                    globalFocusService = this.Context.GetService(typeof(IGlobalFocusService)) as IGlobalFocusService;
                }

                // When there is no focus service or no active view, a NullReferenceException is
                // thrown, logged as a warning, and null is returned. The caller then falls back to
                // the normal selection.
                if (globalFocusService.ActiveView.Control is Scheduler.JobEditorForm)
                {
                    selectedFunctions = ((Scheduler.JobEditorForm)globalFocusService.ActiveView.Control).GetSelectedFunctions();
                }
                else if (globalFocusService.ActiveView.Control is PropertyView)
                {
                    // Only the first control of the property sheet is checked for a function list.
                    if ((((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls.Count > 0) &&
                        (((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls[0] is Scripting.FunctionListView))
                    {
                        selectedFunctions = ((Scripting.FunctionListView)(((PropertyView)globalFocusService.ActiveView.Control).PropertyClass.PropertySheet.Controls[0])).GetSelectedFunctions();
                    }
                }
            }
            catch(NullReferenceException ex)
            {
                SystemDiagnosis.ErrorService.AddMessage(this, OutputChannels.LogFile, 1, MessageLevels.Warning, "", "", ex );
            }
            catch(InvalidCastException ex)
            {
                SystemDiagnosis.ErrorService.AddMessage(this, OutputChannels.LogFile, 1, MessageLevels.Warning, "", "", ex );
            }
            catch (OutOfMemoryException)
            {
                throw;
            }

            // Null, a list from the editor, or whatever the function list returned, which may be
            // empty.
            return selectedFunctions;
        }
        
        /// <summary>
        /// Get a localized resource string
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        
        private string GetMultiLanguageString(string resID)
        {
            // The text is looked up by resource ID against this snap-in's type, in the culture
            // that is current when called.
            MultiLanguageString multiLanString = new MultiLanguageString(resID, typeof(CrossReferenceSnapIn));
            if (multiLanString != null)
            {
                return multiLanString.ToString();
            }

            return "";
        }
        #endregion
    }
}
