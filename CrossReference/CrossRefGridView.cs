using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Reflection;
using System.Resources;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI;
using Siemens.Welrator.Hmi.Utah.Common.UI.Theme;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.UITypeAdapter;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.UtahGridAdapter;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Bar;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.UtahDependencies;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Serialization;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.Scripting;
using Siemens.Welrator.Hmi.Utah.Communication;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

using UserControl = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl;
using Label = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label;
using CheckBox = Siemens.Welrator.Hmi.Utah.Common.UI.Controls.CheckBox;

namespace Siemens.Welrator.Hmi.Utah.CrossReference
{
  /// <summary>
  /// The CrossRefGridView shows cross references in a grid for the target and source views.
  /// It consists of a Grid.
  /// </summary>
  public class CrossRefGridView : UserControl, IView, IServiceProvider, IFindReplaceGrid, IFindReplaceBase
  {
    #region Events
    /// <summary>
    /// The DataChanged event is raised, whenever an editing takes place.
    /// </summary>
    public event EventHandler DataChanged;

    /// <summary>
    /// The StringSet event is raised, whenever a cell with content is clicked.
    /// The argument is the content of the clicked cell as string.
    /// </summary>
    public event StringSetEventHandler StringSet;

    #endregion

    #region Fields

    private Siemens.Welrator.Hmi.Utah.Common.Base.IContext context = null;
    internal Siemens.Welrator.Hmi.Utah.Common.Base.ISnapIn inSnapIn = null;
    private Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject crossRefObject = null;

    private Siemens.Welrator.Hmi.Utah.Framework.Resources.IResourceManager resourceManager = null;
    internal System.Resources.ResourceManager myResourceManager = null;

    private Siemens.Welrator.Hmi.Utah.Framework.Resources.IContextMenuResource columnHeaderContextMenu = null;

    private Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost transactionHost = null;

    private Siemens.Welrator.Hmi.Utah.Common.Services.IEventManager eventManager = null;

    private Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.IGrid crossRefGrid = null;
    private CrossRefGridViewData crossRefGridViewData = null;

    private Siemens.Welrator.Hmi.Utah.Common.Services.LocalSelectionService localSelectionService = null;

    private System.ComponentModel.Container components = null;
    private UtahGridAdapter gridAdapter = null;

    private IServiceProvider inServiceProvider;

    private IServiceProvider serviceProvider;

    /// <summary>
    /// The ServiceProvider.
    /// </summary>
    [Browsable(false)]
    public IServiceProvider ServiceProvider
    {
      get { return serviceProvider; }
      set { serviceProvider = value; }
    }

    private ServiceContainer serviceContainer = null;

    private bool isDisposed = false;

    bool IView.CanClose()
    {
      return true;
    }

    bool IView.Close()
    {
      return true;
    }

    public System.Windows.Forms.Control Control
    {
      get { return this; }
    }

    Siemens.Welrator.Hmi.Utah.Common.Base.ISnapIn IView.SnapIn
    {
      get { return inSnapIn; }
    }

    IServiceProvider IView.ServiceProvider
    {
      get 
      {
        // Service requests made through the view go to this control's own GetService, so the local
        // selection service and the container are used first.
        inServiceProvider = this;
        return inServiceProvider; 
      }
    }

    /// <summary>
    /// ISelectionService is answered before the container is asked. After Dispose the field is
    /// null, so the lookup then returns null rather than falling through.
    /// </summary>
    object IServiceProvider.GetService(Type serviceType)
    {
      if (serviceType == typeof(ISelectionService))
      {
        return localSelectionService;
      }

      if(serviceContainer != null)
      {
        object service = serviceContainer.GetService(serviceType);
        if(service != null)
          return service;
      }
      
      return base.GetService(serviceType);
    }

    private bool handleCrossRefObjectDataChangeEvent = true;
    private string autoTestID = "";
    private string selectedPropertyName = "";
    private CrossRefGridViewTypes crossRefGridViewType = CrossRefGridViewTypes.TargetView;
    private bool showHeadline = true;
    private SnapInBackground viewHeadline = null;
    private Label labelInfo = null;
    internal CheckBox checkBoxShowEmptyRef = null;
    private StringBuilder selectedObjectSb;     // the string to display, after some modification
    private StringBuilder selectedObjectSbFull; // the unmodified string (or as close as possible)

    private ArrayList typeNameList = new ArrayList();
    private IManagerHost managerHost = null;

    private IMenuItemResource menuExpandAll = null;
    private IMenuItemResource menuCollapseAll = null;
    private IMenuItemResource menuGoToUsage = null;
    private IMenuItemResource menuDelete = null;

    private UtahTimer timerToClearObjectEventBuffer = null;
    public FindChildObjectsProgressEventHandler FindChildObjectsProgress;

    private IDockableFrame findOutputFrame;
    private int countOfEventsInBuffer = 0;

    private bool inFreeze = false;

    public int TotalObjectCount
    {
      get { return crossRefGridViewData.GetRowCount(); }
    }

    public bool IsShowingUnreferencedObjects
    {
      get { return this.checkBoxShowEmptyRef.Checked; }
    }

    /// <summary>
    /// Number of rows returned by one call of GetSearchObjects.
    /// </summary>
    private int OneSection = 100;
    private int currentRowIndex;
    private int currentColumnIndex;
    private int currentStartPos;
    
    public SearchPosition SearchStartPosition
    {
      get
      {
        // Stored identifiers are turned back into indices on each read, so sorting or hiding
        // columns since the last click is taken into account. A column that is now hidden gives
        // index -1.
        if (currentRowId != null)
          currentRowIndex = crossRefGrid.Bodies[0].GridData.IndexFromRow(currentRowId);
        if (currentColumnId != null)
        {
          GetColumnIdentifiers(); // visibleColumnIds get filled here
          currentColumnIndex = visibleColumnIds.IndexOf(currentColumnId);
        }
        return new SearchPosition(currentRowIndex, currentColumnIndex, currentStartPos);
      }
    }

    #endregion

    #region Protected Constructors and Destructors

    public CrossRefGridView(IContext context, ISnapIn inSnapIn, CrossRefObject crossRefObject, CrossRefGridViewTypes crossRefGridViewType, ITransactionHost transactionHost)
    {
      this.context = context;
      this.inSnapIn = inSnapIn;
      this.crossRefObject = crossRefObject;
      // The TransactionHost setter writes into crossRefObject, so crossRefObject must already be
      // assigned and non-null here.
      this.TransactionHost = transactionHost;
      this.crossRefGridViewType = crossRefGridViewType;
      // The view type is handed to crossRefObject before the grid is built and events are hooked.
      this.crossRefObject.CrossRefGridViewType = this.crossRefGridViewType;

      InitializeComponent();
      this.Init();
    }

    /// <summary>
    /// There is no transaction host here, so Delete does nothing for views built with this
    /// constructor.
    /// </summary>
    public CrossRefGridView(IContext context, ISnapIn inSnapIn, CrossRefObject crossRefObject)
      : this(context, inSnapIn, crossRefObject, CrossRefGridViewTypes.TargetView, null)
    {
    }

    #endregion

    #region Protected Methods

    private void Init()
    {
      myResourceManager = new System.Resources.ResourceManager("Siemens.Welrator.Hmi.Utah.CrossReference." + this.GetType().Name, Assembly.GetExecutingAssembly());

      if (eventManager == null)
      {
        // context.Parent must be an IContext that provides the event manager. Without one, the
        // freeze, undo, culture and timer hooks are skipped.
        IContext rootContext = context.Parent as IContext;
        eventManager = (IEventManager)rootContext.GetService(typeof(IEventManager));
      }

      //register serviceContainer
      serviceContainer = new ServiceContainer();

      localSelectionService = new LocalSelectionService();
      if (localSelectionService != null)
      {
        serviceContainer.AddService(typeof(ISelectionService), localSelectionService);
      }
      // InitGrid must run before HookEvents, because HookEvents needs the grid, its data and
      // gridAdapter.
      this.InitGrid();
      this.HookEvents();

      crossRefGrid.DoOperation(); // saved pathes require a DoOperation now to be shown.
      this.InitStrings();
    }

    private void InitStrings()
    {
      crossRefObject.MultiLangStringRename = new MultiLanguageString("RenameObjects", typeof(CrossRefGridView));
    }

    private void AddContextMenu()
    {
      // The resource manager is fetched lazily. AddContextMenu also runs again from
      // OnCultureChanged.
      if (resourceManager == null)
      {
        resourceManager = context.GetService(typeof(IResourceManager)) as IResourceManager;
      }
      if (gridAdapter.BodyContextMenu != null)
      {
        gridAdapter.BodyContextMenu.ListOfItems.Clear();

        // expand all
        IMenuItemResource menuItem = resourceManager.GetResource("menuExpandAll", null) as IMenuItemResource;
        if (menuItem != null)
        {
          // TargetView uses the shared menu resources directly. Other views get their own copies,
          // whose IDs and command IDs end in autoTestID. Only those copies are kept in the menu
          // fields, and ReleaseContextMenuItems disposes only them.
          if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
            gridAdapter.BodyContextMenu.AddItem(menuItem);
          else
          {
            // CreateResource takes an Icon, so the bitmap of the shared item is turned into an
            // icon through an HICON.
            Bitmap oldIcon = menuItem.Icon as Bitmap;
            System.Drawing.Icon newIcon = null;
            if (oldIcon != null)
            {
              IntPtr iconHandle = oldIcon.GetHicon();
              newIcon = System.Drawing.Icon.FromHandle(iconHandle);
            }
            IMenuItemResource newMenuItem = resourceManager.CreateResource(menuItem.Text, "menuExpandAll." + autoTestID, "", "menuExpandAll." + autoTestID, newIcon, ResourceType.MenuItem, null, false, false, context) as IMenuItemResource;
            if (newMenuItem != null)
            {
              menuExpandAll = newMenuItem;
              gridAdapter.BodyContextMenu.AddItem(newMenuItem);
            }

            // newIcon is not Disposed here. We have no references to them now.
            // The menuIem is Disposed in ReleaseContextMenuItems()
          }
        }

        // collapse all
        menuItem = resourceManager.GetResource("menuCollapseAll", null) as IMenuItemResource;
        if (menuItem != null)
        {
          if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
            gridAdapter.BodyContextMenu.AddItem(menuItem);
          else
          {
            Bitmap oldIcon = menuItem.Icon as Bitmap;
            System.Drawing.Icon newIcon = null;
            if (oldIcon != null)
            {
              IntPtr iconHandle = oldIcon.GetHicon();
              newIcon = System.Drawing.Icon.FromHandle(iconHandle);
            }
            IMenuItemResource newMenuItem = resourceManager.CreateResource(menuItem.Text, "menuCollapseAll." + autoTestID, "", "menuCollapseAll." + autoTestID, newIcon, ResourceType.MenuItem, null, false, false, context) as IMenuItemResource;
            if (newMenuItem != null)
            {
              menuCollapseAll = newMenuItem;
              gridAdapter.BodyContextMenu.AddItem(newMenuItem);
            }
            // newIcon is not Disposed here. We have no references to them now.
            // The menuIem is Disposed in ReleaseContextMenuItems()
          }
        }

        // goto Usage
        menuItem = resourceManager.GetResource("menuGotoUsage", null) as IMenuItemResource;
        if (menuItem != null)
        {
          if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
            gridAdapter.BodyContextMenu.AddItem(menuItem);
          else
          {
            Bitmap oldIcon = menuItem.Icon as Bitmap;
            System.Drawing.Icon newIcon = null;
            if (oldIcon != null)
            {
              IntPtr iconHandle = oldIcon.GetHicon();
              newIcon = System.Drawing.Icon.FromHandle(iconHandle);
            }
            IMenuItemResource newMenuItem = resourceManager.CreateResource(menuItem.Text, "menuGotoUsage." + autoTestID, "", "menuGotoUsage." + autoTestID, newIcon, ResourceType.MenuItem, null, false, false, context) as IMenuItemResource;
            if (newMenuItem != null)
            {
              menuGoToUsage = newMenuItem;
              gridAdapter.BodyContextMenu.AddItem(newMenuItem);
            }
            // newIcon is not Disposed here. We have no references to them now.
            // The menuIem is Disposed in ReleaseContextMenuItems()
          }
        }

        // Print
        menuItem = resourceManager.GetResource("menuPrint", null) as IMenuItemResource;
        // Print is only offered in the TargetView.
        if (menuItem != null && crossRefGridViewType == CrossRefGridViewTypes.TargetView)
          gridAdapter.BodyContextMenu.AddItem(menuItem);

        // Delete
        menuItem = resourceManager.GetResource("Delete", null) as IMenuItemResource;
        // Delete is only offered in the SourceView. It carries the Delete key as its shortcut,
        // matching OnGridKeyDown.
        if (menuItem != null && crossRefGridViewType == CrossRefGridViewTypes.SourceView)
        {
          Bitmap oldIcon = menuItem.Icon as Bitmap;
          System.Drawing.Icon newIcon = null;
          if (oldIcon != null)
          {
            IntPtr iconHandle = oldIcon.GetHicon();
            newIcon = System.Drawing.Icon.FromHandle(iconHandle);
          }

          IMenuItemResource newMenuItem = resourceManager.CreateResource(menuItem.Text, "menuDelete." + autoTestID, "", "menuDelete." + autoTestID, newIcon, 
            ResourceType.MenuItem, null, false, true, context) as IMenuItemResource;
          
          MenuItemX menuItemX = newMenuItem as MenuItemX;
          if (menuItemX != null)
          {
            menuItemX.ItemShortcut = new DevExpress.XtraBars.BarShortcut(Keys.Delete);
            menuItemX.SnapInTypeName = this.inSnapIn.ToString();
            menuDelete = newMenuItem;
            gridAdapter.BodyContextMenu.AddItem(newMenuItem);
            // newIcon is not Disposed here. We have no references to them now.
            // The menuIem is Disposed in ReleaseContextMenuItems()
          }
        }
        
      }
    }

    private void InitGrid()
    {
      crossRefGrid.StockLayout = StockLayout.Standard;

      crossRefGridViewData = new CrossRefGridViewData(context, this);
      crossRefGrid.Bodies[0].GridData = crossRefGridViewData;

      ColumnDescription[] columnDescriptions = null;
      StringCellPainter namePainter = new StringCellPainter();
      namePainter.IndentLineColor = Colors.GridIndentLineColor;
      namePainter.IndentRectColor = Colors.GridIndentRectColor;
      namePainter.ExpandCollapseImageColor = System.Drawing.Color.Blue;
      ImageCellPainter iconPainter = new ImageCellPainter();
      iconPainter.Alignment = ImageCellPainter.ImageAlignment.Center;

      // The rewire layout has seven columns, with RewireTo at index 3, which moves Path to index
      // 4. The other layout has six columns, with Path at index 3. Column indices here must follow
      // that layout.
      if (ForRewire)
      {
        columnDescriptions = new ColumnDescription[7];
        columnDescriptions[0] = new ColumnDescription("Name", namePainter, null, 100, true);
        columnDescriptions[1] = new ColumnDescription("Icon", iconPainter, null, 38, false);
        columnDescriptions[2] = new ColumnDescription("NameOfProperty", new StringCellPainter(), null, 120, false);
        columnDescriptions[3] = new ColumnDescription("RewireTo", new UITypeCellPainter(context), new UITypeCellEditor(context), 100, false);
        columnDescriptions[4] = new ColumnDescription("Path", new StringCellPainter(), null, 100, false);
        columnDescriptions[5] = new ColumnDescription("InfoText", new StringCellPainter(), null, 100, false);
        columnDescriptions[6] = new ColumnDescription("Comment", new StringCellPainter(), null, 150, false);

        columnDescriptions[4].Sortable = true; // path is an excelente senkundario sorting folder
      }
      else
      {
        columnDescriptions = new ColumnDescription[6];

        // name
        if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
          columnDescriptions[0] = new ColumnDescription("Name", namePainter, new StringCellEditor(), 100, true);
        else
          columnDescriptions[0] = new ColumnDescription("Name", namePainter, null, 100, true);

        columnDescriptions[1] = new ColumnDescription("Icon", iconPainter, null, 38, false);

        columnDescriptions[2] = new ColumnDescription("NameOfProperty", new StringCellPainter(), null, 120, false);

        columnDescriptions[3] = new ColumnDescription("Path", new StringCellPainter(), null, 100, false);
        columnDescriptions[4] = new ColumnDescription("InfoText", new StringCellPainter(), null, 100, false);
        columnDescriptions[5] = new ColumnDescription("Comment", new StringCellPainter(), null, 150, false);

        columnDescriptions[3].Sortable = true; // path is an excelente senkundario sorting folder
      }

      // Name can never be hidden. Together with Lock below, this keeps its entry disabled in the
      // column menu.
      columnDescriptions[0].Hideable = false;

      // sortable
      columnDescriptions[0].Sortable = true; // name
      columnDescriptions[1].Sortable = true; // icon

      if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
      {
        // autoTestID must be set before the UtahGridAdapter is created and before AddContextMenu,
        // because both use it.
        autoTestID = "5C38FA8C-0CCF-4856-AB10-4A5E53B2196C";

        int headLineHeight = 0;
        // The headline, info label, checkbox and grid are stacked top to bottom. headLineHeight
        // collects the heights so far and becomes the grid's top. For example, a headline of 20, a
        // label of 23 and a checkbox of 24 put the grid at y = 67. The grid keeps a 3 px margin on
        // each side and at the bottom.
        if (this.showHeadline)
        {
          this.BackColor = Colors.WindowDefault; // because of segmentation between Control and Grid
          this.viewHeadline = new SnapInBackground();
          this.viewHeadline.BackColor = this.BackColor; // should not be White!
          this.viewHeadline.Dock = System.Windows.Forms.DockStyle.Fill;
          using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(this.viewHeadline.Handle))
            headLineHeight = Convert.ToInt32(graphics.MeasureString(this.viewHeadline.HeadLineText, this.viewHeadline.HeadLineFont).Height);

          this.labelInfo = new Label();
          this.labelInfo.TextAlign = ContentAlignment.MiddleLeft;
          this.labelInfo.Location = new System.Drawing.Point(3, headLineHeight);
          this.labelInfo.Width = ClientSize.Width - 6;
          this.labelInfo.BringToFront();

          headLineHeight += this.labelInfo.Height;

          this.checkBoxShowEmptyRef = new CheckBox();
          this.checkBoxShowEmptyRef.Location = new System.Drawing.Point(3, headLineHeight);
          this.checkBoxShowEmptyRef.Width = ClientSize.Width - 6;
          this.checkBoxShowEmptyRef.Checked = true;

          headLineHeight += this.checkBoxShowEmptyRef.Height;
          this.checkBoxShowEmptyRef.Text = GetMultiLanguageString("ShowObjectWithoutRef");
          this.checkBoxShowEmptyRef.CheckedChanged += new EventHandler(OnShowEmptyRefCheckChange);
          this.checkBoxShowEmptyRef.BackColor = Colors.WindowDefault; // because of segmentation between Control and Grid

          this.Controls.Add(this.labelInfo);

          this.checkBoxShowEmptyRef.SetAutotestId("DFE9CA22-BEE9-4886-9DE9-F9523A081A2C");
          this.checkBoxShowEmptyRef.SetAutotestInfo("Show empty reference checkbox");
          this.Controls.Add(this.checkBoxShowEmptyRef);

          this.Controls.Add(viewHeadline);
          this.BackColor = Colors.WindowDefault; // because of segmentation between Control and Grid
          this.ResumeLayout(false);
        }

        this.crossRefGrid.BaseControl.Location = new System.Drawing.Point(3, headLineHeight);
        this.crossRefGrid.BaseControl.Width = ClientSize.Width - 6;
        this.crossRefGrid.BaseControl.Height = this.ClientSize.Height - this.crossRefGrid.BaseControl.Top - 3;
      }
      else if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
      {
        autoTestID = "CFF1A6FB-4A03-4118-A414-328A55C0A69E";
        this.crossRefGrid.BaseControl.Location = new System.Drawing.Point(0, 0);
        this.crossRefGrid.BaseControl.Width = ClientSize.Width;
        this.crossRefGrid.BaseControl.Height = this.ClientSize.Height;
      }
      else
      {
        autoTestID = "1426304B-0375-4313-A4A0-41CAFE85E06F";
        this.crossRefGrid.BaseControl.Location = new System.Drawing.Point(0, 0);
        this.crossRefGrid.BaseControl.Width = ClientSize.Width;
        this.crossRefGrid.BaseControl.Height = this.ClientSize.Height;

        // with F2 we want to edit. 
        crossRefGrid.Bodies[0].SelectionAfterEditMode = SelectionAfterEditMode.SelectCurrentCellDirect;
      }

      gridAdapter = new UtahGridAdapter(context, columnDescriptions, autoTestID);

      if (gridAdapter != null)
      {
        gridAdapter.Persistency = true;

        gridAdapter.HelpSupportColumnHeader = new ColumnHeaderHelpSupport(crossRefGrid.ColumnHeaders[0], myResourceManager, crossRefObject.ProtoTypeObject);

        gridAdapter.BodyContextMenuMode = UtahGridAdapter.ContextMenuModes.MouseClick;
        gridAdapter.ColumnHeaderContextMenuMode = UtahGridAdapter.ContextMenuModes.NoEntry;
        gridAdapter.Setup(this.crossRefGrid, null, this.myResourceManager, HmiObjectHandle.Empty, null);
        gridAdapter.ExpandCollapseMenuItems = true;
        gridAdapter.ReproductionSupport = null;
      }

      this.crossRefGrid.Bodies[0].AllowDrag = false;
      this.crossRefGrid.Bodies[0].AllowAutoFillout = false;
      // Only the TargetView accepts drops. The drag handlers always offer Copy, but they only see
      // drags where AllowDrop is set.
      if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
        this.crossRefGrid.Bodies[0].BaseControl.AllowDrop = true;
      else
        this.crossRefGrid.Bodies[0].BaseControl.AllowDrop = false;

      this.crossRefGrid.Bodies[0].Columns["Name"].DisplayHierarchy = true;
      this.crossRefGrid.Bodies[0].Columns["Name"].Lock = true;

      Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.UtahDependencies.UtahColumnImageHeaderPainter painter = new UtahColumnImageHeaderPainter();
      painter.Alignment = UtahColumnImageHeaderPainter.ImageAlignment.Center;
      this.crossRefGrid.ColumnHeaders[0].Columns["Icon"].Painter = painter;

      // OnCultureChanged repeats these four caption steps. Keep both places in step.
      CellDescription iconCaption = crossRefGrid.ColumnHeaders[0].CaptionItems["Icon", 0];
      iconCaption.ItemHash = CrossRefGridViewData.imageItemHash;
      iconCaption.Content.WriteAttribute(1);
      crossRefGrid.ColumnHeaders[0].CaptionItems["Icon", 0] = iconCaption;

      // This must come after gridAdapter.Setup, because the menu is built into
      // gridAdapter.BodyContextMenu.
      this.AddContextMenu();
    }

    #region IView Members

    public void SetAutoTestID(string autoTestID)
    {
    }

    #endregion

    private void ReleaseContextMenuItems()
    {
      if (menuExpandAll != null)
      {
        menuExpandAll.Release();

        DevExpress.XtraBars.BarItem castItem = menuExpandAll as DevExpress.XtraBars.BarItem;
        if (castItem != null)
          castItem.Dispose();
      }

      if (menuCollapseAll != null)
      {
        menuCollapseAll.Release();

        DevExpress.XtraBars.BarItem castItem = menuCollapseAll as DevExpress.XtraBars.BarItem;
        if (castItem != null)
          castItem.Dispose();
      }

      if (menuGoToUsage != null)
      {
        menuGoToUsage.Release();

        DevExpress.XtraBars.BarItem castItem = menuGoToUsage as DevExpress.XtraBars.BarItem;
        if (castItem != null)
          castItem.Dispose();
      }

      if (menuDelete != null)
      {
        menuDelete.Release();

        DevExpress.XtraBars.BarItem castItem = menuDelete as DevExpress.XtraBars.BarItem;
        if (castItem != null)
          castItem.Dispose();
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Dispose runs only once. isDisposed is set only when disposing is true.
      if (isDisposed)
      {
        return;
      }
      else if (disposing)
      {
        // stop events
        if (timerToClearObjectEventBuffer != null)
        {
          // The timer is stopped first, so no tick runs against the grid while it is being torn
          // down.
          timerToClearObjectEventBuffer.Stop();
        }

        this.findOutputFrame = null;
        ReleaseContextMenuItems();
        
        // remove SelectionService
        if (serviceContainer!= null && localSelectionService != null)
        {
          serviceContainer.RemoveService(typeof(ISelectionService));
          localSelectionService.SetPrimarySelection(null);
          localSelectionService = null;
        }

        // clear column menu entries
        if (this.crossRefGrid.ColumnHeaders[0] != null && columnHeaderContextMenu != null)
        {
          // The loop runs backwards so that removing an item does not shift the items still to be
          // visited.
          for (int i = columnHeaderContextMenu.ListOfItems.Count - 1; i >= 0; i--)
          {
            IMenuItemResource mir = columnHeaderContextMenu.ListOfItems[i] as IMenuItemResource;
            if (mir != null)
            {
              string firstPart = GetFirstPartOfCommandId(mir.CommandID);
              if (firstPart.Equals("ColumnHide") || firstPart.Equals("ColumnUnhide"))
                columnHeaderContextMenu.RemoveItem(mir);

              mir.Click -= new System.EventHandler(this.OnColumnVisibleChanged);
              mir.Release();

              DevExpress.XtraBars.BarItem castItem = mir as DevExpress.XtraBars.BarItem;
              if (castItem != null)
                castItem.Dispose();

              mir = null;
            }
          }
          columnHeaderContextMenu.Release();

          DevExpress.XtraBars.PopupMenu castMenu = columnHeaderContextMenu as DevExpress.XtraBars.PopupMenu;
          if (castMenu != null)
            castMenu.Dispose();

          columnHeaderContextMenu = null;
        }

        // unhook Events
        this.UnHookEvents();

        // dispose grid adapter
        if (gridAdapter != null)
        {
          gridAdapter.Dispose();
          gridAdapter = null;
        }

        if (crossRefGrid != null)
        {
          // set gridData to null
          crossRefGrid.Bodies[0].GridData = null;

          // remove grid from controls (and from container)
          SafeRemoveControlFromContainer(this, crossRefGrid as Control);

          ((IDisposable)crossRefGrid).Dispose();
          crossRefGrid = null;
        }

        if (this.crossRefGridViewData != null)
        {
          this.crossRefGridViewData.Dispose(); this.crossRefGridViewData = null;
        }

        if (this.crossRefObject != null)
        {
          this.crossRefObject.Dispose(); this.crossRefObject = null;
        }

        if (checkBoxShowEmptyRef != null)
        {
          checkBoxShowEmptyRef.Dispose();
          checkBoxShowEmptyRef = null;
        }

        if (this.labelInfo != null)
        {
          SafeRemoveControlFromContainer(this, this.labelInfo);
          this.labelInfo.Dispose();
          this.labelInfo = null;
        }

        if (this.viewHeadline != null)
        {
          this.viewHeadline.Dispose();
          viewHeadline = null;
        }

        if (this.timerToClearObjectEventBuffer != null)
        {
          this.timerToClearObjectEventBuffer.Dispose();
        }
      }

      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        context = null;
        currentColumnId = null;
        currentRowId = null;
        currentSelection = null;
        eventManager = null;
        inServiceProvider = null;
        inSnapIn = null;
        managerHost = null;

        if (myResourceManager != null)
        {
          myResourceManager.ReleaseAllResources();
          myResourceManager = null;
        }

        if (resourceManager != null)
        {
          resourceManager.ReleaseAllResources();
          resourceManager = null;
        }

        selectedItem = null;
        selectedObjectSb = null;
        selectedObjectSbFull = null;
        serviceContainer = null;

        if (typeNameList != null)
        {
          typeNameList.Clear();
          typeNameList = null;
        }

        if (this.visibleColumnIds != null)
        {
          visibleColumnIds.Clear();
          visibleColumnIds = null;
        }

        isDisposed = true;
      }

      base.Dispose(disposing);
    }

    public static void SafeRemoveControlFromContainer(ContainerControl container, Control control)
    {
      // Nothing happens unless the control is actually inside the container.
      if ((control != null) && (container != null) && container.Contains(control))
      {
        if (!container.Visible)
        {
          // wir müssen die Parent-Kette überprüfen und ggf. durchschalten
          SafeRemove(container, container, control);
        }
        else
        {
          // kein problem
          container.Controls.Remove(control);
        }
      }
    }

    public static void SafeRemove(Control parent, Control container, Control removeControl)
    {
      if (parent != null)
      {

        // When the container is not visible, every ancestor from the container up to the top is
        // made visible on the way up. The control is removed once the top is reached, and each
        // ancestor's visibility is restored on the way back down.
        bool wasVisible = parent.Visible;

        // wenn diese Komponente nicht Visible ist, müssen wir diese durchschalten ...
        if (!wasVisible)
        {
          parent.Visible = true;
        }

        // rekusive aufruf der Funktion
        SafeRemove(parent.Parent, container, removeControl);

        // Visibility is only written back if it was changed above.
        if (parent.Visible != wasVisible)
        {
          parent.Visible = wasVisible;
        }
      }
      else
      {
        // oberster Eintrag
        container.Controls.Remove(removeControl);
      }
    }

    private void InitializeComponent()
    {
      this.BackColor = Colors.SnapInBackgroundDefault;
      this.Font = FontMetrics.DefaultFont;

      this.crossRefGrid = new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Grid();

      this.crossRefGrid.BaseControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.crossRefGrid.BaseControl.Font = this.Font;
      this.crossRefGrid.GridData = null;
      this.crossRefGrid.BaseControl.TabIndex = 0;
      this.crossRefGrid.RowHeight = 22;

      this.ClientSize = new System.Drawing.Size(855, 550);
      this.crossRefGrid.BaseControl.Dock = DockStyle.None;

      this.Controls.AddRange(new Control[] { crossRefGrid.BaseControl });

      this.crossRefGrid.BaseControl.AllowDrop = true;
    }

    #endregion

    #region Internal Methods

    internal IManagerHost ManagerHost
    {
      get
      {
        // The manager host is fetched on first use and cached.
        if (managerHost == null)
          managerHost = context.GetService(typeof(IManagerHost)) as IManagerHost;
        return managerHost;
      }
    }

    #endregion

    #region Public Properties

    public string StartingObjectsString
    {
      get
      {
        if (selectedObjectSb != null)
          return selectedObjectSb.ToString();
        else
          return "";
      }
    }

    public string InfoText
    {
      get
      {
        if (labelInfo != null)
          return labelInfo.Text;
        else
          return "";
      }
      set
      {
        if (labelInfo != null)
          labelInfo.Text = value;
      }
    }

    public Siemens.Welrator.Hmi.Utah.Common.Services.ITransactionHost TransactionHost
    {
      set
      {
        this.transactionHost = value;
        this.crossRefObject.TransactionHost = this.transactionHost;
      }
      get
      {
        return this.transactionHost;
      }
    }

    /// <summary>
    /// Get the CrossRefObject object.
    /// </summary>
    public Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject CrossRefObject
    {
      get
      {
        return this.crossRefObject;
      }
    }

    public IGridColumnHeader ColumnHeader
    {
      get
      {
        if (crossRefGrid != null && crossRefGrid.ColumnHeaders.Count > 0)
          return crossRefGrid.ColumnHeaders[0];
        else
          return null;
      }
    }

    public bool ForRewire
    {
      get
      {
        return crossRefGridViewType == CrossRefGridViewTypes.RewireView;
      }
    }

    public IGrid CrossRefGrid
    {
      get
      {
        return crossRefGrid;
      }
    }

    /// <summary>
    /// Can be changed by Deriving classes to move up the Checkbox
    /// </summary>
    protected bool ShowHeadline
    {
      get { return this.showHeadline; }
      set { this.showHeadline = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Clear the dialog content
    /// </summary>
    public void Clear()
    {
      // The SourceView rebuilds before its data is cleared.
      if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
        crossRefGrid.Bodies[0].Rebuild(RebuildModes.RefreshNoInvalidation);
      if (this.crossRefGridViewData != null)
        this.crossRefGridViewData.Clear();
      if (this.crossRefObject != null)
        this.crossRefObject.Clear();
      // The builders are only replaced if they exist. UpdateSelectedObjectString creates them when
      // needed.
      if (selectedObjectSb != null)
        selectedObjectSb = new System.Text.StringBuilder();
      if (selectedObjectSbFull != null)
        selectedObjectSbFull = new System.Text.StringBuilder();

      crossRefGrid.Bodies[0].ClearSelection();
    }

    /// <summary>
    ///  Add an object to the CrossRefGridView object.
    ///  Checks if the object is already in the collection. If not, it is added.
    /// </summary>
    /// <param name="hmiObject">The object to be added to the CrossRefGridView object.</param>
    public void RecordSelectedObject(Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject hmiObject)
    {
      // Duplicates and a missing StartingObjects list are ignored, and so is a missing
      // crossRefObject. The display string changes only when an object is actually added.
      if (crossRefObject != null && crossRefObject.StartingObjects != null && !crossRefObject.StartingObjects.Contains(hmiObject))
      {
        crossRefObject.StartingObjects.Add(hmiObject);
        this.UpdateSelectedObjectString(hmiObject);
      }
    }

    private void UpdateSelectedObjectString(Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject hmiObject)
    {
      string objName;

      if (selectedObjectSb == null)
        selectedObjectSb = new System.Text.StringBuilder();
      if (selectedObjectSbFull == null)
        selectedObjectSbFull = new System.Text.StringBuilder();

      objName = hmiObject.Name;
      // Folders are shown by their display name, not by Name.
      if (TypeResolver.IsFolder(hmiObject.HmiType))
        objName = GetDisplayNameForFolder((Siemens.Welrator.Hmi.Utah.Project.IHmiFolder)hmiObject);

      if (selectedObjectSbFull.Length != 0)
        selectedObjectSbFull.Append(", ");
      selectedObjectSbFull.Append(objName);
      
      // Once the display string ends in "...", nothing more is added to it. The full string keeps
      // growing.
      if(selectedObjectSb.ToString().EndsWith("..."))
        return;

      // A name is appended while the display string is under 30 characters. Names longer than 30
      // are cut to 30 and followed by "...". For example, from 29 characters the string can grow
      // to 29 + 2 + 30 + 3 = 64. From 30 or more, only "..." is appended.
      if (selectedObjectSb.Length < 30)
      {
        if (selectedObjectSb.Length != 0)
          selectedObjectSb.Append(", ");
        
        if (objName.Length > 30)
        {
          objName = objName.Substring(0, 30);
          selectedObjectSb.Append(objName);
          selectedObjectSb.Append("...");
        }
        else
          selectedObjectSb.Append(objName);
      }
      else
      {
        selectedObjectSb.Append("...");
        return;
      }
    }

    private string GetDisplayNameForFolder(IHmiFolder folder)
    {
      string name = "";
      IHmiObjectManagerResources managerResources = null;
      // A root folder's name comes from its manager's resource strings, keyed by folder.Name.
      // Other folders use DisplayName.
      if (folder != null && folder.FolderType == Welrator.Hmi.Utah.Common.Base.FolderTypes.RootFolder)
      {
        if (this.ManagerHost != null)
        {
          managerResources = ManagerHost[folder.SourceHmiType] as IHmiObjectManagerResources;
        }
        if (managerResources != null && folder.FolderType != FolderTypes.TypedFolder)
        {
          // A missing resource string is logged and falls back to Name. Out-of-memory and
          // stack-overflow errors are rethrown unchanged.
          try
          {
            name = managerResources.GetString(folder.Name);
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
            // no resource string or an exception occured in GetString
            CrossRefGridView.HandleException(this, ex);
          }
        }
      }
      else
      {
        name = folder.DisplayName;
      }

      // If the resource lookup failed or returned nothing, the folder's Name is used.
      if (name == null || name.Length == 0)
        name = folder.Name;

      return name;
    }

    /// <summary>
    /// Expand all rows in the grid
    /// </summary>
    public void ExpandAll()
    {
      if (crossRefGrid != null && crossRefGrid.Bodies != null)
      {
        if (crossRefGrid.Bodies[0].Rows.Count > 0)
          crossRefGrid.Bodies[0].ExpandAllRows();
      }
    }

    /// <summary>
    /// Collapse all rows in the grid
    /// </summary>
    public void CollapseAll()
    {
      if (crossRefGrid != null && crossRefGrid.Bodies != null)
      {
        if (crossRefGrid.Bodies[0].Rows.Count > 0)
          crossRefGrid.Bodies[0].CollapseAllRows();
      }
    }

    #endregion

    #region Protected Methods

    internal static void HandleException(object caller, Exception ex)
    {
      Siemens.Welrator.Hmi.Utah.SystemDiagnosis.ErrorService.AddMessageToLogFile(caller, ex);
    }

    // events from grid
    // CrossRefChildRow changed 
    private void OnGridMatrixChanged(MatrixChangeEventArgs args)
    {
      this.FireDataChangedEvent();
    }

    private void OnColumnChanged(object sender, ColumnChangedEventArgs args)
    {
      this.FireDataChangedEvent();
    }

    private void OnSorted(object sender, EventArgs args)
    {
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        Column column = (Column)sender;

        // behandle sorting der aktuellen spalte
        if (this.ColumnHeader != null)
        {
          // Only one column carries a sort order at a time, so every other column is reset.
          foreach (Column col in this.ColumnHeader.Columns)
          {
            if (col != column)
            {
              // reset column sortorder
              col.SortOrder = Column.ColumnSortOrder.None;
            }
          }
        }

        // nun kümmern wir uns um die gewünschte Spalte selbst
        if (column.Identifier == "Name" || column.Identifier == "Icon" || column.Identifier == "Path")
        {
          SortOrder newOrder = SortOrder.FolderFirst;

          // The order cycles None → Ascending → Descending → Ascending. Folders come first when
          // ascending and last when descending.
          switch (column.SortOrder)
          {
            case Column.ColumnSortOrder.None:
              column.SortOrder = Column.ColumnSortOrder.Ascending;
              break;
            case Column.ColumnSortOrder.Ascending:
              {
                column.SortOrder = Column.ColumnSortOrder.Descending;
                newOrder = SortOrder.FolderLast;
              }
              break;
            case Column.ColumnSortOrder.Descending:
              {
                column.SortOrder = Column.ColumnSortOrder.Ascending;
              }
              break;

          }

          switch (column.Identifier)
          {
            case "Name":
              {
                crossRefObject.Sort(SortByColumn.ColumnNames, newOrder);
              }
              break;
            case "Icon":
              {
                crossRefObject.Sort(SortByColumn.ColumnIcon, newOrder);
              }
              break;
            case "Path":
              {
                crossRefObject.Sort(SortByColumn.ColumnPath, newOrder);
              }
              break;
          }
          // es wird ein rebuild ausgeführt, damit auch unterhalb der aktuellen Ebene sortiert wird                        
          this.crossRefGrid.Bodies[0].Rebuild();
        }
      }
      finally
      {
        Cursor.Current = currentCursor;
      }

      // un the end, we fire the Datachanged event in order to update the menu kommandos.
      this.FireDataChangedEvent();
    }

    private void FireDataChangedEvent()
    {
      //fire event about changed data - for documentchanged
      if (this.DataChanged != null)
        this.DataChanged(this, new EventArgs());
    }

    public void GotoUsage()
    {
      if (selectedItem != null && selectedItem.HmiObjectHandle != HmiObjectHandle.Empty)
      {
        EditHmiObject(Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.GetObjectToShowUser(selectedItem.HmiObjectHandle.GetHmiObject(context), context), context, this);
      }
    }

    public static void EditHmiObject(IHmiObject hmiObject, IContext context, object sender)
    {
      if (context == null || hmiObject == null)
        return;

      // The object opened is not always the referenced one. Dynamics open the parent of their base
      // object. Parameter instances and function list entries open the object referring to the
      // entry. Curves, axes and table columns open their parent. Tags open themselves.
      IHmiObject objToShow = hmiObject; // the object to show

      if (!TypeResolver.IsTag(hmiObject.HmiType))
      {
        if (TypeResolver.IsDynamic(hmiObject.HmiType))
        {
          IHmiObject baseObject = hmiObject.BaseHmiObject;
          if (baseObject != null)
          {
            HmiObjectHandle objectHandle = baseObject.Parent;
            objToShow = objectHandle.GetHmiObject(context); // the containing object
          }
        }
        else if (TypeResolver.IsParameterInstance(hmiObject.HmiType))
        {
          HmiObjectHandle parameterParent = hmiObject.Parent; // the containing fle
          IFunctionListEntry fleParent = parameterParent.GetHmiObject(context) as IFunctionListEntry;
          if (fleParent != null)
          {
            HmiObjectHandle objectHandle = Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.GetHandleReferringFle(fleParent, context);
            objToShow = objectHandle.GetHmiObject(context); // the containing object
          }
        }
        else if (TypeResolver.IsFunctionListEntry(hmiObject.HmiType))
        {
          HmiObjectHandle objectHandle = Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.GetHandleReferringFle(hmiObject as IFunctionListEntry, context);
          objToShow = objectHandle.GetHmiObject(context);
        }
        else if (TypeResolver.IsCurve(hmiObject.HmiType) || TypeResolver.IsXYCurve(hmiObject.HmiType) || TypeResolver.IsYValueAxis(hmiObject.HmiType)|| TypeResolver.IsTableColumn(hmiObject.HmiType))
          objToShow = hmiObject.Parent.GetHmiObject(context);
      }

      if (objToShow != null)
      {
        ICommandRouter commandRouter = (ICommandRouter)context.GetService(typeof(ICommandRouter));
        if (commandRouter != null)
        {
          // The edit command always gets the base object of whatever was chosen above.
          ObjectEditCommandArgs editArgs = new ObjectEditCommandArgs("Project.ObjectEdit", objToShow.BaseHmiObject, null);
          commandRouter.DispatchCommand(sender, editArgs);
        }
      }
    }

    /// <summary>
    /// Toggle Column Visibility
    /// </summary>
    /// <param name="columnIdent">Colums Identifier</param>
    /// <param name="visible">new visibility of the column</param>
    protected void ColumnVisibility(string columnIdent, bool visible)
    {
      if (this.ColumnHeader != null)
      {
        Column column = this.crossRefGrid.Bodies[0].Columns[columnIdent];

        if (column != null)
        {
          column.Visible = visible;
          FireDataChangedEvent();
        }
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Unhook the Events
    /// </summary>
    protected void UnHookEvents()
    {
      if (this.checkBoxShowEmptyRef != null)
        this.checkBoxShowEmptyRef.CheckedChanged -= new EventHandler(OnShowEmptyRefCheckChange);

      if (this.crossRefGrid != null)
      {
        this.crossRefGrid.Bodies[0].SelectEvent -= new SelectEventHandler(this.CrossRefGrid_OnSelect);
        this.crossRefGrid.Bodies[0].BaseControl.DoubleClick -= new EventHandler(this.OnGridDoubleClick);
        this.crossRefGrid.Bodies[0].BaseControl.MouseDown -= new MouseEventHandler(this.OnGridMouseDown);
        this.crossRefGrid.Bodies[0].BaseControl.MouseUp -= new MouseEventHandler(this.OnGridMouseUp);
        this.crossRefGrid.Bodies[0].BaseControl.KeyDown -= new KeyEventHandler(this.OnGridKeyDown);
        this.crossRefGrid.ColumnHeaders[0].BaseControl.MouseDown -= new MouseEventHandler(this.OnGridColumnHeaderMouseDown);
        this.crossRefGrid.Bodies[0].BaseControl.DragEnter -= new DragEventHandler(this.OnGridDragEnter);
        this.crossRefGrid.Bodies[0].BaseControl.DragOver -= new DragEventHandler(this.OnGridDragOver);
        this.crossRefGrid.Bodies[0].BaseControl.DragDrop -= new DragEventHandler(this.OnGridDragDrop);

        if (this.ColumnHeader != null)
        {
          this.ColumnHeader.ColumnChangedEvent -= new ColumnChangedEventHandler(this.OnColumnChanged);
          this.ColumnHeader.SortedChangeEvent -= new ColumnSortOrderHandler(this.OnSorted);
        }
        this.crossRefGrid.Bodies[0].GridData.MatrixChangedEvent -= new MatrixChangedEventHandler(this.OnGridMatrixChanged);
        this.crossRefGrid.BaseControl.HandleDestroyed -= new System.EventHandler(this.OnGridHandleDestroyed);
        this.crossRefGrid.BaseControl.HandleCreated -= new System.EventHandler(this.OnGridHandleCreated);
      }

      if (gridAdapter != null)
        this.gridAdapter.BodyContextMenu.PopupContextMenu -= new EventHandler(this.OnContextMenuPopup);

      if (this.crossRefObject != null)
      {
        this.crossRefObject.DataChanged -= new EventHandler(OnCrossRefObjectDataChanged);
        this.crossRefObject.ItemNameChanged -= new EventHandler(OnCrossRefObjectItemNameChanged);
      }

      //unregister event culture changed
      if (this.eventManager != null)
      {
        IEvent cultureChangedEvent = this.eventManager.GetEvent("CultureChanged", true, EventPromoteFlags.ToProject);
        if (cultureChangedEvent != null)
        {
          cultureChangedEvent.Targets -= new HmiObjectEventHandler(this.OnCultureChanged);
        }

        Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler uiFreezeHandler = Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler.GetUIFreezeHandler(this.eventManager);
        if (uiFreezeHandler != null)
        {
          uiFreezeHandler.UIFreezeStart -= new System.EventHandler(this.FreezeEventHandler);
          uiFreezeHandler.UIFreezeEnd -= new System.EventHandler(this.UnFreezeEventHandler);
          // These are static events. A handler left on them would keep this view reachable after
          // disposal, so they must be removed along with the instance events.
          UIFreezeHandler.CommandUpdateUIFreezeStart -= new System.EventHandler(this.FreezeEventHandler);
          UIFreezeHandler.CommandUpdateUIFreezeEnd -= new System.EventHandler(this.UnFreezeEventHandler);
        }

        IEvent undoStartedEvent = this.eventManager.GetEvent("UndoStarted", true, EventPromoteFlags.ToProject);
        IEvent undoFinishedEvent = this.eventManager.GetEvent("UndoFinished", true, EventPromoteFlags.ToProject);
        if (undoStartedEvent != null)
        {
          undoStartedEvent.Targets -= new EventHandler(this.FreezeEventHandler);
        }
        if (undoFinishedEvent != null)
        {
          undoFinishedEvent.Targets -= new EventHandler(this.UnFreezeEventHandler);
        }

        if (timerToClearObjectEventBuffer != null)
        {
          timerToClearObjectEventBuffer.Stop();
          timerToClearObjectEventBuffer.Tick -= new EventHandler(OnTimedEvent);
        }
      }
    }

    /// <summary>
    /// Hook the Events
    /// </summary>
    protected void HookEvents()
    {
      if (this.crossRefGrid != null)
      {
        this.crossRefGrid.Bodies[0].SelectEvent += new SelectEventHandler(this.CrossRefGrid_OnSelect);
        this.crossRefGrid.Bodies[0].BaseControl.DoubleClick += new EventHandler(this.OnGridDoubleClick);
        this.crossRefGrid.Bodies[0].BaseControl.MouseDown += new MouseEventHandler(this.OnGridMouseDown);
        this.crossRefGrid.Bodies[0].BaseControl.MouseUp += new MouseEventHandler(this.OnGridMouseUp);
        this.crossRefGrid.Bodies[0].BaseControl.KeyDown += new KeyEventHandler(this.OnGridKeyDown);
        this.crossRefGrid.ColumnHeaders[0].BaseControl.MouseDown += new MouseEventHandler(this.OnGridColumnHeaderMouseDown);
        this.crossRefGrid.Bodies[0].BaseControl.DragEnter += new DragEventHandler(this.OnGridDragEnter);
        this.crossRefGrid.Bodies[0].BaseControl.DragOver += new DragEventHandler(this.OnGridDragOver);
        this.crossRefGrid.Bodies[0].BaseControl.DragDrop += new DragEventHandler(this.OnGridDragDrop);

        if (this.ColumnHeader != null)
        {
          this.ColumnHeader.ColumnChangedEvent += new ColumnChangedEventHandler(this.OnColumnChanged);
          this.ColumnHeader.SortedChangeEvent += new ColumnSortOrderHandler(this.OnSorted);
        }
        this.crossRefGrid.Bodies[0].GridData.MatrixChangedEvent += new MatrixChangedEventHandler(this.OnGridMatrixChanged);
        this.crossRefGrid.BaseControl.HandleDestroyed += new System.EventHandler(this.OnGridHandleDestroyed);
        this.crossRefGrid.BaseControl.HandleCreated += new System.EventHandler(this.OnGridHandleCreated);
      }

      if (gridAdapter != null)
        this.gridAdapter.BodyContextMenu.PopupContextMenu += new EventHandler(this.OnContextMenuPopup);

      if (this.crossRefObject != null)
      {
        this.crossRefObject.DataChanged += new EventHandler(OnCrossRefObjectDataChanged);
        this.crossRefObject.ItemNameChanged += new EventHandler(OnCrossRefObjectItemNameChanged);
      }

      //initialize event culture changed
      if (this.eventManager != null)
      {
        IEvent cultureChangedEvent = this.eventManager.GetEvent("CultureChanged", true, EventPromoteFlags.ToProject);
        if (cultureChangedEvent != null)
        {
          cultureChangedEvent.Targets += new HmiObjectEventHandler(this.OnCultureChanged);
        }

        Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler uiFreezeHandler = Siemens.Welrator.Hmi.Utah.Common.Services.UIFreezeHandler.GetUIFreezeHandler(this.eventManager);
        if (uiFreezeHandler != null)
        {
          uiFreezeHandler.UIFreezeStart += new System.EventHandler(this.FreezeEventHandler);
          uiFreezeHandler.UIFreezeEnd += new System.EventHandler(this.UnFreezeEventHandler);
          UIFreezeHandler.CommandUpdateUIFreezeStart += new System.EventHandler(this.FreezeEventHandler);
          UIFreezeHandler.CommandUpdateUIFreezeEnd += new System.EventHandler(this.UnFreezeEventHandler);
        }

        IEvent undoStartedEvent = this.eventManager.GetEvent("UndoStarted", true, EventPromoteFlags.ToProject);
        IEvent undoFinishedEvent = this.eventManager.GetEvent("UndoFinished", true, EventPromoteFlags.ToProject);
        if (undoStartedEvent != null)
        {
          undoStartedEvent.Targets += new EventHandler(this.FreezeEventHandler);
        }
        if (undoFinishedEvent != null)
        {
          undoFinishedEvent.Targets += new EventHandler(this.UnFreezeEventHandler);
        }

        // The timer is created only once and never for a RewireView. The handlers check for a null
        // timer for that reason.
        if ((timerToClearObjectEventBuffer == null) && (crossRefGridViewType != CrossRefGridViewTypes.RewireView))
        {
          timerToClearObjectEventBuffer = new UtahTimer();
          timerToClearObjectEventBuffer.Interval = 400;
          timerToClearObjectEventBuffer.Tick += new EventHandler(OnTimedEvent);

          // Events are buffered from the start. They reach the grid only through OnTimedEvent or
          // UnFreezeEventHandler, and only every 400 ms at most.
          crossRefObject.HandleObjectEvent = false;
          timerToClearObjectEventBuffer.Start();
        }
      }
    }

    private void OnGridHandleDestroyed(object sender, System.EventArgs eventArgs)
    {
      Siemens.Welrator.Hmi.Utah.Common.UI.ControlID.ControlID.RemoveID(this.Handle);
      Siemens.Welrator.Hmi.Utah.Common.UI.ControlID.ControlID.RemoveTestInfo(this.Handle);
    }

    private void OnGridHandleCreated(object sender, System.EventArgs eventArgs)
    {
      if (autoTestID.Length > 0)
        SetAutoTestID(autoTestID);
    }

    private CrossRefItem selectedItem;
    private Selection currentSelection;
    
    private void CrossRefGrid_OnSelect(object sender, SelectEventArgs arg)
    {
      if (crossRefGridViewType == CrossRefGridViewTypes.TargetView)
      {
        // Only the TargetView publishes its selection to the local selection service. Null row
        // identifiers are left out.
        ArrayList selectedObjects = new ArrayList();
        foreach (AreaDescription ad in arg.SelectedAreas)
        {
          foreach (object rowidentifier in ad.RowIdentifiers)
          {
            if (rowidentifier != null)
              selectedObjects.Add(rowidentifier);
          }
        }

        if (localSelectionService != null)
          localSelectionService.SetSelectedComponents(selectedObjects);
      }
      this.currentSelection = arg.SelectedAreas;

      if (arg.SelectedAreas.Count > 0)
      {
        // selectedItem comes from the first cell of the first selected area. GotoUsage and
        // DoubleClick depend on it.
        IAreaData areaData = crossRefGrid.Bodies[0].GridData.RetrieveAreaData(arg.SelectedAreas[0]);
        CellDescription cellDescription = areaData[areaData.ContainedArea.ColumnIdentifiers[0], areaData.ContainedArea.RowIdentifiers[0]];

        if (cellDescription != null && cellDescription.Content != null)
        {
          ObjectAttribute cellContent = cellDescription.Content;
          if (cellContent != null)
          {
            selectedItem = cellContent.ReferringObject as CrossRefItem;
            selectedPropertyName = cellContent.MemberName;
          }
        }

        // enable/disable menuitems if needed
        foreach (IMenuItemResource mir in gridAdapter.BodyContextMenu.ListOfItems)
        {
          if (mir.ID.IndexOf("menuGotoUsage", 0, mir.ID.Length) >= 0 ||
              mir.ID.IndexOf("Delete", 0, mir.ID.Length) >= 0)
          {
            mir.Enabled = true;
          }
        }
      }
      else // nothing selected
      {
        // enable/disable menuitems if needed
        foreach (IMenuItemResource mir in gridAdapter.BodyContextMenu.ListOfItems)
        {
          if (mir.ID.IndexOf("menuGotoUsage", 0, mir.ID.Length) >= 0 ||
              mir.ID.IndexOf("Delete", 0, mir.ID.Length) >= 0)
          {
            mir.Enabled = false;
          }
        }
      }
    }

    protected void OnGridDoubleClick(object sender, EventArgs eventArgs)
    {
      // DoubleClick carries no button, so the button recorded at MouseDown is used.
      if (mouseButton == MouseButtons.Left)
      {
        this.GotoUsage();
      }
    }

    protected void OnGridKeyDown(object sender, KeyEventArgs eventArgs)
    {
      if (crossRefGridViewType == CrossRefGridViewTypes.SourceView && eventArgs.KeyCode == Keys.Delete)
      {
        OnDelete(this, new EventArgs());
      }
    }

    private MouseButtons mouseButton = MouseButtons.None;

    protected void OnGridMouseDown(object sender, MouseEventArgs eventArgs)
    {
      mouseButton = eventArgs.Button;
    }

    private void OnGridMouseUp(object sender, MouseEventArgs eventArgs)
    {
      if (eventArgs.Button == MouseButtons.Left)
      {
        Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Cell cell = this.crossRefGrid.Bodies[0].HitTest(new System.Drawing.Point(eventArgs.X, eventArgs.Y));
        // Only a left click on a cell bound to a member becomes the new search start and raises
        // StringSet with the cell's text.
        if (cell != null && cell.CellData.Content.ReferringObject != null && cell.CellData.Content.MemberName.Length > 0)
        {
          currentRowId = cell.AssociatedRow.Identifier;
          currentColumnId = cell.AssociatedColumn.Identifier;

          if (StringSet != null)
          {
            string stringToSet = this.ReadCellDataToString(currentColumnId, currentRowId);
            StringSet(this, new StringSetEventArgs(stringToSet));
          }
          if (DataChanged != null)
            DataChanged(this, new EventArgs());
        }
      }
    }

    protected void OnGridColumnHeaderMouseDown(object sender, MouseEventArgs eventArgs)
    {
      if (eventArgs.Button == MouseButtons.Right)
      {
        this.AddColumnHideMenuItems();
        this.columnHeaderContextMenu.Show(sender as Control, (sender as Control).PointToScreen(new Point(eventArgs.X, eventArgs.Y)));
      }
    }

    protected string GetFirstPartOfCommandId(string commandId)
    {
      // Returns "" when there is no dot, or when the dot is the first character.
      if (commandId != null && commandId.IndexOf('.') > 0)
        return commandId.Substring(0, commandId.IndexOf('.'));
      else
        return "";
    }

    /// <summary>
    /// Add a context menu item for each column
    /// </summary>
    private void AddColumnHideMenuItems()
    {
      if (columnHeaderContextMenu == null)
        this.columnHeaderContextMenu = this.resourceManager.CreateEmptyContextMenu();

      if (this.crossRefGrid.ColumnHeaders[0] != null && this.columnHeaderContextMenu != null)
      {
        // The menu is rebuilt on every right-click. The old items are unhooked, released and
        // disposed, going backwards so removal does not skip items.
        for (int i = columnHeaderContextMenu.ListOfItems.Count - 1; i >= 0; i--)
        {
          IMenuItemResource mir = columnHeaderContextMenu.ListOfItems[i] as IMenuItemResource;
          if (mir != null)
          {
            string firstPart = GetFirstPartOfCommandId(mir.CommandID);
            if (firstPart.Equals("ColumnHide") || firstPart.Equals("ColumnUnhide"))
              columnHeaderContextMenu.RemoveItem(mir);
            mir.Click -= new System.EventHandler(this.OnColumnVisibleChanged);
            mir.Release();

            // dispose
            DevExpress.XtraBars.BarItem castItem = mir as DevExpress.XtraBars.BarItem;
            if (castItem != null)
              castItem.Dispose();

            mir = null;
          }
        }

        // count visible columns
        int visibleCols = 0;
        IMenuItemResource lastVisibleMenuItem = null;
        bool isFirstInContextMenu = true;
        foreach (Column column in this.ColumnHeader.Columns)
        {
          if (this.context != null)
          {
            string displayName = column.Identifier;
            Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding.CellDescription caption = this.ColumnHeader.CaptionItems[column.Identifier, 0];
            if (caption != null)
            {
              if (caption.Content.ReadAttribute() is string)
                displayName = caption.Content.ReadAttribute() as string;

              if (column.Identifier == "Icon")
                // XRef workaround
                displayName = this.GetMultiLanguageString("Icon");
            }
            // The command ID is "ColumnHide.<id>" for a visible column and "ColumnUnhide.<id>" for
            // a hidden one. OnColumnVisibleChanged splits it at '.'.
            IMenuItemResource mirCol = this.resourceManager.CreateResource
              (displayName, column.Identifier + ".ColumnHide", "", (column.Visible ? "ColumnHide." : "ColumnUnhide.") + column.Identifier, null,
              ResourceType.MenuItem, null, false, isFirstInContextMenu, this.context) as IMenuItemResource;

            // for some reason, the obj could be null
            if (mirCol != null)
            {
              bool enableMenuItem = true; // its just disabled, when we include name in the list of columns; this should always be shown -> disable context menu command

              mirCol.Style = IMenuItemResourceIDs.ToggleButtonString;

              if (column.Identifier == "Name")
              {
                enableMenuItem = false;
              }

              // Name and locked columns cannot be toggled.
              mirCol.Enabled = enableMenuItem & !column.Lock;
              mirCol.Checked = column.Visible;
              columnHeaderContextMenu.AddItem(mirCol);
              isFirstInContextMenu = false;

              if (column.Visible)
              {
                ++visibleCols;
                if (mirCol.Enabled)
                {
                  lastVisibleMenuItem = mirCol;
                }
              }

              mirCol.Click += new System.EventHandler(this.OnColumnVisibleChanged);
            }
          }
        }

        // When exactly one column is visible, its item is disabled so the last visible column
        // cannot be hidden.
        if (visibleCols == 1)
        {
          if (lastVisibleMenuItem != null)
          {
            lastVisibleMenuItem.Enabled = false;
          }
        }
      }
    }

    public Column this[string columnIdent]
    {
      get
      {
        // This is a linear search over all grid columns. It returns null for an unknown
        // identifier.
        foreach (Column col in this.crossRefGrid.Columns)
        {
          if (col.Identifier.Equals(columnIdent))
            return col;
        }
        return null;
      }
    }

    private void OnGridDragEnter(object sender, DragEventArgs eventArgs)
    {
      eventArgs.Effect = DragDropEffects.Copy;
    }

    private void OnGridDragOver(object sender, DragEventArgs eventArgs)
    {
      eventArgs.Effect = DragDropEffects.Copy;
    }

    private void OnGridDragDrop(object sender, DragEventArgs eventArgs)
    {
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        // extract handles from dataObject
        IProjectMerger merger = (context.GetService(typeof(IFormatterService)) as IFormatterService).GetProjectMerger(context);
        merger.DataObject = eventArgs.Data;
        IList handleList = merger.GetRootObjects();

        // get objects for cross referencing        
        ArrayList objectsToXRef = new ArrayList(); // pay attention: all obejcts are baseHmiObjects

        foreach (HmiObjectHandle handle in handleList)
        {
          IHmiObject hmiObject = handle.GetHmiBaseObject(context);

          if (Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.CanAddObjectHandleToCrossReferenceList(hmiObject, context))
          {
            // A dropped folder contributes its contents to the search, while the folder itself is
            // only recorded as a starting object for the info text. A root folder stands for every
            // cross-referenceable object in the project.
            if (TypeResolver.IsFolder(handle.HmiType))
            {
              IHmiFolder folder = hmiObject as IHmiFolder;
              this.GetHmiObjectsInFolder(folder, objectsToXRef); // adds all objects of this folder to objectsToXRef
              RecordSelectedObject(folder);
            }
            else
            {
              RecordSelectedObject(hmiObject);
              objectsToXRef.Add(hmiObject);
            }
          }
        }
        // new Cross Referencing
        crossRefObject.DoCrossReference(objectsToXRef);

        // The info text is rebuilt after every drop from the accumulated starting objects.
        MultiLanguageString infoText = new MultiLanguageString("CrossRefForInfo", typeof(CrossRefGridView), new object[] { this.StartingObjectsString });
        InfoText = infoText.ToString(); 
      }
      finally
      {
        Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Put all objects contained in the folder into the list. Only the presentations for folders are put into the list
    /// </summary>
    /// <param name="folder">folder</param>
    /// <param name="objectList">the list can still contain objects</param>
    public void GetHmiObjectsInFolder(IHmiFolder folder, ArrayList objectList)
    {
      if (folder != null)
      {
        if (folder.IsRoot)
        {
          this.PutAllXRefAbleObjectsInList(objectList);
        }
        else
          this.GetHmiObjects(folder, objectList);
      }
    }

    public void GetChildHmiObjects(IHmiObject hmiObject, ArrayList objectList)
    {
      if (TypeResolver.IsFolder(hmiObject.HmiType))
      {
        IHmiFolder folder = hmiObject.BaseHmiObject as IHmiFolder;
        // A root folder stands for every cross-referenceable object in the project.
        if (folder != null && folder.IsRoot)
        {
          this.PutAllXRefAbleObjectsInList(objectList);
          return;
        }

      }
      this.GetHmiObjects(hmiObject.BaseHmiObject, objectList);
    }

    private void FillTypeNameList()
    {
      // The type list is filled only once. If no type qualifies, it stays empty and is queried
      // again on the next call.
      if (typeNameList.Count == 0)
      {
        // fill the list of all type names
        IList objectManagerTypes = ManagerHost.GetTypesFullName();
        IHmiProject hmiProject = context.Project as IHmiProject;
        if ((hmiProject != null) && (hmiProject.ManagersInfoPool != null))
        {

          IDictionary managerInformations = hmiProject.ManagersInfoPool.GetAllManagerInformation("CrossReferenceable");

          foreach (string typeName in objectManagerTypes)
          {
            // skip by default
            if (typeName == TypeResolver.Folder.FullName)
              continue;

            try
            {
              // get Info
              object managerInfo = managerInformations[typeName];
              if (managerInfo != null)
              {
                // A manager entry that is not a bool fails the cast, and that failure is logged
                // and skipped.
                bool isCrossReferenceable = (bool)managerInfo;
                if (isCrossReferenceable)
                {
                  this.typeNameList.Add(typeName);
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
            catch (Exception ex)
            {
              CrossRefGridView.HandleException(this, ex);
            }
          }
        }
      }
    }

    /// <summary>
    /// Put all objects into list, which can be cross referenced and are located in the project
    /// </summary>
    /// <param name="objectList">list to fill</param>
    private void PutAllXRefAbleObjectsInList(ArrayList objectList)
    {
      FillTypeNameList();

      MemberSelector memberSelector = Selector.Create();

      foreach (string typeName in typeNameList)
      {
        IHmiObjectManagerDataAccess dataAccess = ManagerHost[typeName] as IHmiObjectManagerDataAccess;
        if (dataAccess != null)
        {
          // calling LoadObjects via the ThreadSynchronizer causes the called function to be called using the correct thread
          ThreadSynchronizer sync = new ThreadSynchronizer(null,
              this.context,
              true, 0, null, DispatchMessages.Specific);

          sync.SetSynchronizer(UtahTypeResolver.Resolve(typeName, null));

          // we want to have a delegate of the loadobjects function of the manager. 
          LoadObjectsPrototype caller =
              new LoadObjectsPrototype(dataAccess.LoadObjects);

          // The arguments follow LoadObjectsPrototype: startIndex 0, count 0, memberSelector,
          // returnBase false, loadChildren false, storeToResults true.
          IList loadedObjects = sync.Invoke(
              (IHmiObjects)dataAccess,
              caller,
              new object[] { 0, 0, memberSelector, false, false, true }) as IList;

          if (loadedObjects != null)
          {
            foreach (IHmiObject hmiObject in loadedObjects)
            {
              // should be a summary or the realObject; if summary is XRefAble - add summary; xref Target can handle this.
              if (hmiObject != null && CanAddObjectToList(hmiObject.BaseHmiObject, this.context) && !objectList.Contains(hmiObject.BaseHmiObject))
              {
                objectList.Add(hmiObject.BaseHmiObject);
              }
            }
          }
        }
      }
    }

    public void GetAllObjectsInProject(string hmiTypeName, ArrayList objectList)
    {
      MemberSelector memberSelector = new MemberSelector(new ExcludeFilter(true, true, true));

      IHmiObjectManagerDataAccess dataAccess = ManagerHost[hmiTypeName] as IHmiObjectManagerDataAccess;
      if (dataAccess != null)
      {
        // calling LoadObjects via the ThreadSynchronizer causes the called function to be called using the correct thread
        ThreadSynchronizer sync = new ThreadSynchronizer(null,
            this.context,
            true, 0, null, DispatchMessages.Specific);

        sync.SetSynchronizer(UtahTypeResolver.Resolve(hmiTypeName, null));

        // we want to have a delegate of the loadobjects function of the manager. 
        LoadObjectsPrototype caller =
            new LoadObjectsPrototype(dataAccess.LoadObjects);

        IList loadedObjects = sync.Invoke(
            (IHmiObjects)dataAccess,
            caller,
            new object[] { 0, 0, memberSelector, false, false, true }) as IList;

        if (loadedObjects != null)
        {
          foreach (IHmiObject hmiObject in loadedObjects)
          {
            // Unlike the other collectors, this one neither filters with CanAddObjectToList nor
            // skips duplicates.
            objectList.Add(hmiObject.BaseHmiObject);
          }
        }
      }
    }

    private delegate IList LoadObjectsPrototype(int startIndex, int count, IHmiObjectMemberSelector memberSelector, bool returnBase, bool loadChildren, bool storeToResults);

    /// <summary>
    /// Put all objects, which can be cross referenced and are contained in the parent object into the list.
    /// </summary>
    /// <param name="parentObject">folder or tag</param>
    /// <param name="objectList">list to fill</param>
    private void GetHmiObjects(IHmiObject parentObject, ArrayList objectList)
    {
      if (parentObject == null)
        return;

      // Only folders and tags are descended into. Every other object returns here, which ends the
      // recursion.
      if (!TypeResolver.IsFolder(parentObject.HmiType) && !TypeResolver.IsTag(parentObject.HmiType))
        return;

      if (TypeResolver.IsFolder(parentObject.HmiType))
      {
        IHmiFolder folder = parentObject as IHmiFolder;

        // Processing of all folders
        IHmiObjectCollection folderCollection = folder.GetSubHmiObjects(TypeResolver.Folder);
        if (folderCollection != null)
        {
          // Subfolders are walked before this folder's own objects. A progress message follows
          // each folder.
          foreach (IHmiFolder subFolder in folderCollection)
          {
            this.GetHmiObjects(subFolder, objectList);
          }
          ((IDisposable)folderCollection).Dispose();
        }

        string displayName = Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.GetDisplayName(folder, context);
        MultiLanguageString infoText = new MultiLanguageString("strFindingChildren", typeof(CrossRefGridView), new object[] { displayName });
        if (this.FindChildObjectsProgress != null)
          this.FindChildObjectsProgress(this, new FindChildObjectsProgressEventArgs(infoText.ToString()));
      }

      IEnumerator validTypes = (context.GetService(typeof(INameService)) as INameService).GetValidHmiTypes(parentObject.Handle);

      if (validTypes != null)
      {
        validTypes.Reset();
        while (validTypes.MoveNext())
        {
          System.Type type = validTypes.Current as System.Type;

          if (Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.IsCrossReferenceableType(type, this.context) == true)
          {
            IHmiObjectManagerDataAccess dataAccess = ManagerHost[type] as IHmiObjectManagerDataAccess;
            if (dataAccess != null)
            {
              MemberSelector memberSelector = new MemberSelector(
                  new ExcludeFilter(true, true, true),
                  new ParentFilter(parentObject.Handle));

              // calling LoadObjects via the ThreadSynchronizer causes the called function to be called using the correct thread
              ThreadSynchronizer sync = new ThreadSynchronizer(null,
                  this.context,
                  true, 0, null, DispatchMessages.Specific);

              sync.SetSynchronizer(type);

              // we want to have a delegate of the loadobjects function of the manager. 
              LoadObjectsPrototype caller =
                  new LoadObjectsPrototype(dataAccess.LoadObjects);

              IList loadedObjects = sync.Invoke(
                  (IHmiObjects)dataAccess,
                  caller,
                  new object[] { 0, 0, memberSelector, false, false, true }) as IList;

              if (loadedObjects != null)
              {
                foreach (IHmiObject ihmiObject in loadedObjects)
                {
                  if (ihmiObject != null && ihmiObject.BaseHmiObject != null)
                  {
                    // Each object is added once, but its children are searched even if it was
                    // already in the list.
                    if (CanAddObjectToList(ihmiObject.BaseHmiObject, this.context) && !objectList.Contains(ihmiObject.BaseHmiObject))
                    {
                      objectList.Add(ihmiObject.BaseHmiObject);
                    }
                    GetHmiObjects(ihmiObject.BaseHmiObject, objectList);
                  }
                }
              }
            }
          }
        }
      }
    }

    public static bool CanAddHandleToHandleList(HmiObjectHandle handle, IContext context)
    {
      // test connection usability
      if (TypeResolver.IsConnection(handle.HmiType))
      {
        IHmiConnection connection = handle.GetHmiBaseObject(context) as IHmiConnection;
        if (connection != null && connection.Visible == true)
          return true;
      }
        // test screenItems usability
      else if (TypeResolver.IsScreenItem(handle.HmiType))
      {
        IHmiObject parent = handle.GetHmiObject(context).Parent.GetHmiBaseObject(context);
        if (parent != null && TypeResolver.IsScreen(parent.HmiType))
        {
          IHmiScreen parentScreen = parent as IHmiScreen;
          if (parentScreen != null)
          {
            // A template screen's items are always accepted. Items on other screens need a
            // non-internal screen numbered 1 or higher, or an internal overview screen.
            if (parentScreen.IsTemplate == true)
              return true;
            else
              if ((parent.Internal == false && parentScreen.Number >= 1) || (parent.Internal == true && (parentScreen.IsOverView == true)))
              return true;
          }
        }
      }
        // test screen usability
      else if (TypeResolver.IsScreen(handle.HmiType))
      {
        IHmiObject baseObject = handle.GetHmiObject(context).BaseHmiObject;
        IHmiScreen screen = baseObject as IHmiScreen;
        if (screen != null)
        {
          // Template screens are accepted here, but CanAddObjectToList does not accept them.
          if (screen.IsTemplate == true)
            return true;
          else if ((baseObject.Internal == false && screen.Number >= 1))
            return true;
          // because of report views
          if (TypeResolver.IsReportsView(baseObject.SubType) || TypeResolver.IsWebReportsView(baseObject.SubType))
            return true;
        }

      }
      else if (TypeResolver.IsMessageClass(handle.HmiType))
      {
        // The message class named "Diagnosis Events" is always excluded.
        if (handle.GetHmiBaseObject(context).Name != "Diagnosis Events")
          return true;
        else
          return false;
      }
      else if (Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.IsCrossReferenceableType(handle.HmiType, context) == true)
        return true;

      return false;
    }

    public static bool CanAddObjectToList(IHmiObject hmiObject, IContext context)
    {

      // test connection usability
      if (TypeResolver.IsConnection(hmiObject.BaseHmiObject.HmiType))
      {
        Siemens.Welrator.Hmi.Utah.Communication.IHmiConnection connection = hmiObject.BaseHmiObject as Siemens.Welrator.Hmi.Utah.Communication.IHmiConnection;
        if (connection != null && connection.Visible == true)
        {
          return true;
        }
      }
      else if (TypeResolver.IsScreenItem(hmiObject.BaseHmiObject.HmiType))
      {
        Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject parent = hmiObject.Parent.GetHmiBaseObject(context);
        if (parent != null && TypeResolver.IsScreen(parent.HmiType))
        {
          Siemens.Welrator.Hmi.Utah.GraphX.IHmiScreen parentScreen = parent as Siemens.Welrator.Hmi.Utah.GraphX.IHmiScreen;
          if (parentScreen != null)
          {
            // Screen items need a non-internal screen numbered 1 or higher, or an internal
            // overview or template screen.
            if ((parent.Internal == false && parentScreen.Number >= 1) || (parent.Internal == true && (parentScreen.IsOverView == true || parentScreen.IsTemplate == true)))
              return true;
          }
        }
      }
      else if (TypeResolver.IsScreen(hmiObject.BaseHmiObject.HmiType))
      {
        IHmiScreen screen = hmiObject.BaseHmiObject as IHmiScreen;
        if (screen != null)
        {
          // Only non-internal screens numbered 1 or higher qualify, plus report views.
          if (hmiObject.BaseHmiObject.Internal == false && screen.Number >= 1)
          {
            return true;
          }

          // because of report views
          if (TypeResolver.IsReportsView(hmiObject.BaseHmiObject.SubType) || TypeResolver.IsWebReportsView(hmiObject.BaseHmiObject.SubType))
            return true;
        }
      }
      else if (TypeResolver.IsMessageClass(hmiObject.BaseHmiObject.HmiType))
      {
        if (hmiObject.Name != "Diagnosis Events")
        {
          return true;
        }
        else
          return false;
      }
      else if (Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefObject.IsCrossReferenceableType(hmiObject.BaseHmiObject.HmiType, context))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Raised whenever the view is Resized.
    /// </summary>
    /// <param name="eventArgs">The Event parameters</param>
    protected override void OnResize(EventArgs eventArgs)
    {
      base.OnResize(eventArgs);
    }

    #region Events from the Crossrefobject

    private void OnCrossRefObjectItemNameChanged(object sender, EventArgs eventArgs)
    {
      base.Invalidate(true);
    }

    private void OnCrossRefObjectDataChanged(object sender, EventArgs eventArgs)
    {
      if (!handleCrossRefObjectDataChangeEvent)
        return;

      // The timer is paused during the rebuild so a tick cannot drain the buffer while the grid is
      // half rebuilt. It is restarted at the end.
      if (timerToClearObjectEventBuffer != null)
        timerToClearObjectEventBuffer.Stop();

      // get the selected
      crossRefGridViewData.FillDataFromCrossRefObj();

      CrossRefItem selectedRowItem = null;
      CrossRefParentItem parentItem = null;
      string ident = "Name";

      // record selection for current cell or current row or nothing
      if (currentSelection != null && currentSelection.Count > 0)
      {
        // When several areas are selected, the last area with rows and columns wins. Only its
        // first row and first column are restored.
        foreach (AreaDescription ad in currentSelection)
        {
          if (ad.RowIdentifiers.Length > 0)
          {
            selectedRowItem = ad.RowIdentifiers[0] as CrossRefItem;
            if (selectedRowItem is CrossRefChildItem)
              parentItem = (selectedRowItem as CrossRefChildItem).Parent;
          }
          if (ad.ColumnIdentifiers.Length > 0)
          {
            ident = ad.ColumnIdentifiers[0];
          }
        }
      }

      // The rebuild invalidates the old selection, so it is cleared and recreated from the
      // recorded row item.
      this.crossRefGrid.Bodies[0].Rebuild(RebuildModes.RefreshNoInvalidation);
      this.crossRefGrid.Bodies[0].ClearSelection();

      bool foundRestoreSelection = false;
      if (this.CrossRefObject.ItemList.Count > 0)
      {
        // A null checkbox (views without the headline) counts as "show objects without
        // references".
        if (this.checkBoxShowEmptyRef == null || (this.checkBoxShowEmptyRef != null && this.checkBoxShowEmptyRef.Checked == true))
        {
          if (selectedRowItem != null)
          {
            if (selectedRowItem is CrossRefParentItem)
            {
              if (crossRefObject.ItemList.Contains(selectedRowItem))
              {
                foundRestoreSelection = true;
                crossRefGrid.Bodies[0].CreateSelection(new string[] { ident }, new object[] { selectedRowItem });
              }
            }
            else
            {
              // A child row is only reselected if its parent is still listed and still contains
              // it.
              if (crossRefObject.ItemList.Contains(parentItem) && parentItem.SubItems.Contains(selectedRowItem))
              {
                foundRestoreSelection = true;
                crossRefGrid.Bodies[0].CreateSelection(new string[] { ident }, new object[] { selectedRowItem });
              }
            }
          }

          if (!foundRestoreSelection)
          {
            // Fallback when the old row has gone: select the first item, in the column that was
            // last selected.
            crossRefGrid.Bodies[0].CreateSelection(new string[] { ident }, new object[] { crossRefObject.ItemList[0] });
          }
        }
        else
        {
          if (selectedRowItem != null)
          {
            if (selectedRowItem is CrossRefParentItem)
            {
              // With empty references hidden, a parent row is only reselected if it still has
              // sub-items, because a parent without sub-items is not shown.
              if (crossRefObject.ItemList.Contains(selectedRowItem) && (selectedRowItem as CrossRefParentItem).SubItems.Count > 0)
              {
                foundRestoreSelection = true;
                crossRefGrid.Bodies[0].CreateSelection(new string[] { ident }, new object[] { selectedRowItem });
              }
            }
            else
            {
              if (crossRefObject.ItemList.Contains(parentItem) && parentItem.SubItems.Contains(selectedRowItem))
              {
                foundRestoreSelection = true;
                crossRefGrid.Bodies[0].CreateSelection(new string[] { ident }, new object[] { selectedRowItem });
              }
            }
          }

          if (!foundRestoreSelection)
          {
            // Fallback: select the first parent that has sub-items, in the Name column. If there
            // is none, nothing is selected.
            foreach (CrossRefParentItem listedParent in crossRefObject.ItemList)
            {
              if (listedParent.SubItems.Count > 0)
              {
                crossRefGrid.Bodies[0].CreateSelection(new string[] { "Name" }, new object[] { listedParent });
                break;
              }
            }
          }
        }
      }
      this.UpdateMenuItems();
      if (timerToClearObjectEventBuffer != null)
        timerToClearObjectEventBuffer.Start();
    }

    // enable/disable menuitems
    public void UpdateMenuItems()
    {
      // enable the Menuitem "Expand ALL"
      bool enableMenuItem = false;
      if (crossRefGrid.Bodies[0].Rows.Count > 0)
        enableMenuItem = true;

      // checks if something is selected in the grid. Can be the case when switching between two grid objects
      bool somethingSelected = false;
      if (currentSelection != null && currentSelection.Count > 0)
        somethingSelected = true;

      // check if a parent is selected. can be checked using the identifier class
      bool parentIsSelected = false;
      if (currentSelection != null && currentSelection.Count > 0)
      {
        foreach (AreaDescription ad in currentSelection)
        {
          foreach (object rowidentifier in ad.RowIdentifiers)
          {
            // For each area, only the first parent row found decides, and a later area that
            // contains a parent row overrides an earlier one. A selected parent of type
            // HmiSystemFunction keeps Delete disabled.
            if (rowidentifier is CrossRefParentItem)
            {
              parentIsSelected = true;
              CrossRefItem crRefItem = (CrossRefItem)rowidentifier;
              if (crRefItem != null)
              {
                if (crRefItem.ObjectType.CompareTo("Siemens.Welrator.Hmi.Utah.Scripting.HmiSystemFunction") == 0)
                {
                  parentIsSelected = false; // no delete in up-to-now reading direction for invisible references
                  break;
                }
              }
              break;
            }
          }
        }
      }

      foreach (IMenuItemResource mir in gridAdapter.BodyContextMenu.ListOfItems)
      {
        // Items are found by substring of their ID. This matches both the shared resource IDs and
        // the per-view copies whose IDs carry the autoTestID suffix.
        if (mir.ID.IndexOf("menuExpandAll", 0, mir.ID.Length) >= 0 ||
            mir.ID.IndexOf("menuCollapseAll", 0, mir.ID.Length) >= 0)
        {
          mir.Enabled = enableMenuItem;
        }

        if (mir.ID.IndexOf("menuGotoUsage", 0, mir.ID.Length) >= 0)
        {
          mir.Enabled = somethingSelected;
        }

        // the delete item still stays disabled, if only messages / Subelements are selected
        if (mir.ID.IndexOf("Delete", 0, mir.ID.Length) >= 0)
        {
          mir.Enabled = parentIsSelected;
        }
      }
    }

    protected void OnContextMenuPopup(object sender, EventArgs args)
    {
      this.UpdateMenuItems();
    }

    protected virtual void OnCultureChanged(object sender, HmiObjectEventArgs args)
    {
      CellDescription iconCaption = crossRefGrid.ColumnHeaders[0].CaptionItems["Icon", 0];
      iconCaption.ItemHash = CrossRefGridViewData.imageItemHash;
      iconCaption.Content.WriteAttribute(1);
      crossRefGrid.ColumnHeaders[0].CaptionItems["Icon", 0] = iconCaption;

      // Non-target views own their menu copies, built with the old language's text. They are
      // removed and disposed, then rebuilt.
      if (crossRefGridViewType != CrossRefGridViewTypes.TargetView)
      {
        // rename these gridadapter menuitems
        // delete resources expandAll and collapseAll
        for (int i = gridAdapter.BodyContextMenu.ListOfItems.Count - 1; i >= 0; i--)
        {
          IMenuItemResource mir = gridAdapter.BodyContextMenu.ListOfItems[i] as IMenuItemResource;
          if (mir != null)
          {
            gridAdapter.BodyContextMenu.RemoveItem(mir);
            mir.Release();

            DevExpress.XtraBars.BarItem castItem = mir as DevExpress.XtraBars.BarItem;
            if (castItem != null)
              castItem.Dispose();

            mir = null;
          }
        }
        this.AddContextMenu();
      }

      if (viewHeadline != null)
      {
        viewHeadline.HeadLineText = GetMultiLanguageString("ViewHeadline");
        viewHeadline.Refresh();
      }

      if (this.labelInfo != null)
      {
        // The display string is rebuilt from the starting objects, so folder names appear in the
        // new language.
        this.selectedObjectSb = new StringBuilder();
        foreach (IHmiObject startingObject in crossRefObject.StartingObjects)
          UpdateSelectedObjectString(startingObject);

        MultiLanguageString infoText = new MultiLanguageString("CrossRefForInfo", typeof(CrossRefGridView), new object[] { this.StartingObjectsString });

        InfoText = infoText.ToString();        
      }
      if (this.checkBoxShowEmptyRef != null)
      {
        this.checkBoxShowEmptyRef.Text = GetMultiLanguageString("ShowObjectWithoutRef");
      }

      this.InitStrings();

      if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
      {
        // This assumes the view sits three levels below its dockable frame. A hidden SourceView
        // that is not auto-hidden only drops its folder display name cache and skips the reload.
        IDockableFrame containingFrame = this.Parent.Parent.Parent as IDockableFrame;
        if (containingFrame != null && !containingFrame.Visible && !containingFrame.AutoHide)
        {
          if (crossRefObject != null)
            crossRefObject.ClearFolderDisplayNameHash();
          return;
        }
      }

      // reload CrossRefObject
      if (this.crossRefObject != null)
        this.crossRefObject.OnCultureChanged(sender, args);

      this.Refresh();
    }

    private void SetColumnHeaderCaption()
    {
      string caption;

      // name
      caption = GetMultiLanguageString("Name");
      this.ColumnHeader.CaptionItems["Name", 0].Content.WriteAttribute(caption);
      // name of property
      caption = GetMultiLanguageString("NameOfProperty");
      this.ColumnHeader.CaptionItems["NameOfProperty", 0].Content.WriteAttribute(caption);
      // Comment
      caption = GetMultiLanguageString("Comment");
      this.ColumnHeader.CaptionItems["Comment", 0].Content.WriteAttribute(caption);
      // InfoText
      caption = GetMultiLanguageString("InfoText");
      this.ColumnHeader.CaptionItems["InfoText", 0].Content.WriteAttribute(caption);
      // Path
      caption = GetMultiLanguageString("Path");
      this.ColumnHeader.CaptionItems["Path", 0].Content.WriteAttribute(caption);

      if (ForRewire)
      {
        // RewireTo
        caption = GetMultiLanguageString("RewireTo");
        this.ColumnHeader.CaptionItems["RewireTo", 0].Content.WriteAttribute(caption);
      }
    }

    private string GetMultiLanguageString(string resID)
    {
      return new MultiLanguageString(resID, typeof(CrossRefGridView)).ToString();
    }

    private void OnShowEmptyRefCheckChange(object sender, EventArgs eventArgs)
    {
      // start the wait cursor
      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        // just call an update
        this.OnCrossRefObjectDataChanged(sender, eventArgs);
      }
      finally
      {
        Cursor.Current = currentCursor;
      }
    }

    private void OnGotoUsage(object sender, EventArgs eventArgs)
    {
      this.GotoUsage();
    }

    private void OnExpandAll(object sender, EventArgs eventArgs)
    {
      this.ExpandAll();
    }

    private void OnCollapseAll(object sender, EventArgs eventArgs)
    {
      this.CollapseAll();
    }
    #endregion

    #region overriden funtions for Find and Replace Text

    public object[] GetSearchObjects(int currentObjectIndex, bool getNext)
    {
      ArrayList objectsToSearch = new ArrayList();

      int rowCount = crossRefGridViewData.GetRowCount();

      if (getNext)
      {
        // from here there are no more objects to search in
        if (currentObjectIndex >= rowCount || currentObjectIndex == -1)
          return null;
        for (int i = currentObjectIndex; i < this.crossRefGridViewData.GetRowCount() && i < currentObjectIndex + OneSection; i++)
        {
          objectsToSearch.Add(crossRefGridViewData.RowFromIndex(i));
        }
        int numberOfRows = Math.Min(OneSection, rowCount - currentObjectIndex);
        object[] rows = new object[numberOfRows];
        objectsToSearch.CopyTo(0, rows, 0, numberOfRows);
        return rows;
      }
      else
      {
        // Backward paging treats a negative index as "from the last row". It returns up to 100
        // rows ending at the index, in top-down order. For example, index 149 gives rows 50–149
        // and index 30 gives rows 0–30. An empty grid gives an empty array.
        if (currentObjectIndex < 0)
          currentObjectIndex = rowCount - 1;
        for (int i = currentObjectIndex; i >= 0 && i > currentObjectIndex - OneSection; i--)
        {
          objectsToSearch.Insert(0, crossRefGridViewData.RowFromIndex(i)); // cenrtral idea: the order of the objects that are found, is from bottom
        }
        int numberOfRows = Math.Min(OneSection, currentObjectIndex + 1);
        object[] rows = new object[numberOfRows];
        objectsToSearch.CopyTo(0, rows, 0, numberOfRows);
        return rows;
      }
    }

    // sorting not allowed during search
    public void StopAutoSorting()
    {
    }

    // sorting is allowed now
    public void RestartAutoSorting()
    {
    }

    /// <summary>
    /// Gets the member names of all visible columns
    /// </summary>
    /// <returns>return an array of string with the property names from the columnheaders</returns>
    public string[] GetPropertyNames()
    {
      ArrayList propertyNames = new ArrayList();

      foreach (Column col in crossRefGrid.Bodies[0].Columns)
      {
        if (col.Visible)
        {
          propertyNames.Add(crossRefGridViewData.MemberNameFromColumnID(col.Identifier));
        }
      }

      string[] propArray = new string[propertyNames.Count];
      propertyNames.CopyTo(propArray, 0);
      return propArray;
    }

    public object[] GetKeyValues()
    {
      return null;
    }

    public string ReadCellDataToString(string columnIdentifier, object rowIdentifier)
    {
      if (crossRefGrid.Bodies[0] == null)
        return string.Empty;

      // The Icon column has no text to search, so it always reads as empty.
      if (columnIdentifier.CompareTo("Icon") == 0) // no need to read the icon
        return string.Empty;

      IAreaData areaData = this.crossRefGrid.Bodies[0].GridData.RetrieveAreaData(new AreaDescription(new string[] { columnIdentifier }, new object[] { rowIdentifier }));
      object rowId = areaData.ContainedArea.RowIdentifiers[0];
      string colId = areaData.ContainedArea.ColumnIdentifiers[0];
      CellDescription description = areaData[colId, rowId];
      if (description != null)
      {
        TypeConverter typeConverter = RetrieveTypeConverter(description.Content.ReferringObject, description.Content.MemberName);
        ITypeDescriptorContext typeDescCtxt = new UITypeAdapter(null, context, description.Content.ReferringObject, description.Content.MemberName);

        // now we can really read the data
        return this.ReadCellDataToString(typeConverter, description, typeDescCtxt);
      }
      return string.Empty;
    }

    private System.ComponentModel.TypeConverter RetrieveTypeConverter(object referringObject, string propName)
    {
      PropertyDescriptor propertyDescriptor = null;
      try
      {
        propertyDescriptor = TypeDescriptor.GetProperties(referringObject)[propName];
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
        CrossRefGridView.HandleException(this, ex);
      }

      // Returns null when the property is unknown or the lookup threw.
      if (propertyDescriptor == null)
        return null;
      return propertyDescriptor.Converter;
    }

    private string ReadCellDataToString(TypeConverter typeConverter, CellDescription description, ITypeDescriptorContext typeContext)
    {
      string retVal = "";
      if (description != null && description.Content != null)
      {
        try
        {
          // if there is not TypeConverter we use ToString
          if (typeConverter == null)
          {
            if (description.Content.ReadAttribute() != null)
              retVal = description.Content.ReadAttribute().ToString();
          }
          // if we have a typeconverter use it
          else if (typeConverter.CanConvertTo(typeof(System.String)) == true)
          {
            retVal = typeConverter.ConvertToString(typeContext, description.Content.ReadAttribute());
          }
        }
        catch (System.NotSupportedException ex)
        {
          // with the NotSupportedException we can log the problem and continue with an empty string
          SystemDiagnosis.ErrorService.AddMessage(this, OutputChannels.ErrorLog, ex);
          retVal = "";
        }
      }
      return retVal;
    }

    private string GetKey(Hashtable myHash, object hashValue)
    {
      string key = "";
      IDictionaryEnumerator enumerator = myHash.GetEnumerator();
      // This is a reverse lookup. It returns the first key whose value equals hashValue, in
      // enumeration order, or "" if none does or the key is not a string.
      if (myHash.ContainsValue(hashValue))
      {
        enumerator.Reset();
        while (enumerator.MoveNext())
        {
          if (hashValue.Equals(enumerator.Value))
          {
            key = enumerator.Key as string;
            break;
          }
        }
      }
      return key;
    }

    private ArrayList visibleColumnIds = new ArrayList();

    public string[] GetColumnIdentifiers()
    {
      if (crossRefGrid.Bodies[0] == null)
        return null;

      // update visibility
      visibleColumnIds.Clear();

      foreach (Column col in crossRefGrid.Bodies[0].Columns)
      {
        if (col.Visible)
        {
          visibleColumnIds.Add(col.Identifier);
        }
      }
      string[] columnNames = new string[visibleColumnIds.Count];
      visibleColumnIds.CopyTo(columnNames, 0);
      return columnNames;
    }

    internal string currentColumnId = "";
    internal object currentRowId;

    public void HighLightString(SearchPosition position, int length)
    {
      // calculate selection
      currentRowId = crossRefGridViewData.RowFromIndex(position.CurrentObjectIndex);
      // The property index refers to visibleColumnIds as last filled by GetColumnIdentifiers.
      // GetPropertyNames uses the same visibility filter, so both lists share indices.
      currentColumnId = (string)this.visibleColumnIds[position.CurrentPropertyIndex];

      // I have to update the structure before set the selection => 369033 / 368566
      if (currentRowId is CrossRefChildItem)
      {
        CrossRefChildItem child = currentRowId as CrossRefChildItem;
        crossRefGrid.Bodies[0].ExpandRow(child.Parent);
        crossRefGrid.Bodies[0].Rebuild(RebuildModes.RefreshNoInvalidation | RebuildModes.ChildRowStructure);
      }

      if (currentRowId != null && currentColumnId != null)
        crossRefGrid.Bodies[0].CreateSelection(new string[] { currentColumnId }, new object[] { currentRowId });
    }

    public bool ReplaceString(SearchPosition position, int length, string newString)
    {
      return false;
    }

    public virtual IList ReplaceList(IList list)
    {
      return null;
    }

    public bool CanReplace(object obj, int propertyIndex)
    {
      return false;
    }

    #endregion

    #endregion

    // Timed event handler for the timer
    private void OnTimedEvent(System.Object source, EventArgs e)
    {
      if (this.inFreeze)
        return;

      if (crossRefGridViewType == CrossRefGridViewTypes.RewireView)
        return;

      // The timer is stopped for the whole handler, so a slow refresh cannot be re-entered by the
      // next tick. The outer finally always starts it again, including on the early return above.
      this.timerToClearObjectEventBuffer.Stop();

      try
      {
        if (crossRefObject != null)
        {
          // Debounce rule: processing waits until the buffer has stopped growing between two
          // ticks. For example, with a tick every 400 ms, tick A sees 5 buffered events against a
          // stored 0, stores 5 and returns. Tick B still sees 5, so it falls through and
          // processes. A count of 0 means there is nothing to do. The return still passes through
          // the outer finally, so the timer restarts.
          if (crossRefObject.CountOfEventsInBuffer == 0 || this.countOfEventsInBuffer < crossRefObject.CountOfEventsInBuffer)
          {
            this.countOfEventsInBuffer = crossRefObject.CountOfEventsInBuffer;
            return;
          }
        }

        if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
          LookUpFindOutputFrame();

        // A SourceView only refreshes while its dockable frame is visible or auto-hidden.
        // Otherwise its events stay buffered for a later tick or an unfreeze.
        if (crossRefGridViewType == CrossRefGridViewTypes.TargetView ||
            (crossRefGridViewType == CrossRefGridViewTypes.SourceView && findOutputFrame != null &&
               (findOutputFrame.Visible || findOutputFrame.AutoHide)))
        {
          // While the buffer is drained, DataChanged raised by crossRefObject is ignored. The
          // refresh then runs once, explicitly, below, and only if the drain reported a change.
          this.handleCrossRefObjectDataChangeEvent = false;
          Cursor currentCursor = Cursor.Current;
          Cursor.Current = Cursors.WaitCursor;
          try
          {

            bool change = false;
            try
            {
              // HandleObjectEvent is true only while the buffer is drained. Otherwise
              // crossRefObject keeps buffering object events, and this timer collects them.
              this.crossRefObject.HandleObjectEvent = true;
              change = crossRefObject.ClearObjectEventsBuffer();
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
              CrossRefGridView.HandleException(this, ex);
            }
            finally
            {
              // prevent some OnCrossRefObjectDataChanged events
              this.handleCrossRefObjectDataChangeEvent = true;
              this.crossRefObject.HandleObjectEvent = false;
            }

            try
            {
              if (change)
                this.OnCrossRefObjectDataChanged(this, null);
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
              CrossRefGridView.HandleException(this, ex);
            }
            finally
            {
              // The stored count is reset only after a drain. The next burst therefore needs two
              // ticks again before it is processed.
              countOfEventsInBuffer = 0;
            }
          }
          finally
          {
            Cursor.Current = currentCursor;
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
      catch (Exception ex)
      {
        CrossRefGridView.HandleException(this, ex);
      }
      finally
      {
        timerToClearObjectEventBuffer.Start();
      }
    }

    private void LookUpFindOutputFrame()
    {
      if (findOutputFrame == null)
      {
        // The search starts at the parent's parent. The first IDockableFrame ancestor found is
        // cached. If there is none, the field stays null and a SourceView never refreshes from the
        // timer.
        Control control = this.Parent;
        while (control != null && findOutputFrame == null)
        {
          control = control.Parent;
          findOutputFrame = control as IDockableFrame;
        }
      }
    }

    private void FreezeEventHandler(object sender, EventArgs e)
    {
      // This is hooked to UI freeze, command-update freeze and undo start. It stops processing and
      // leaves object events buffered in crossRefObject until UnFreezeEventHandler runs.
      this.inFreeze = true;
      if (timerToClearObjectEventBuffer != null)
        timerToClearObjectEventBuffer.Stop();
      crossRefObject.HandleObjectEvent = false;
    }

    private void UnFreezeEventHandler(object sender, EventArgs e)
    {
      this.inFreeze = false;

      // A RewireView never gets the timer (see HookEvents), so there is nothing to drain or
      // restart.
      if (crossRefGridViewType == CrossRefGridViewTypes.RewireView)
        return;

      if (crossRefGridViewType == CrossRefGridViewTypes.SourceView)
        LookUpFindOutputFrame();

      if (crossRefGridViewType == CrossRefGridViewTypes.TargetView ||
          (crossRefGridViewType == CrossRefGridViewTypes.SourceView && findOutputFrame != null &&
             (findOutputFrame.Visible || findOutputFrame.AutoHide)))
      {
        // This is the same drain as in OnTimedEvent, but it runs at once on unfreeze without the
        // two-tick wait. Here HandleObjectEvent is reset only in the later finally, so it stays
        // true while the grid refreshes.
        this.handleCrossRefObjectDataChangeEvent = false;
        Cursor currentCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        try
        {
          bool change = false;
          try
          {
            this.crossRefObject.HandleObjectEvent = true;
            change = crossRefObject.ClearObjectEventsBuffer();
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
            CrossRefGridView.HandleException(this, ex);
          }
          finally
          {
            // prevent some OnCrossRefObjectDataChanged events
            this.handleCrossRefObjectDataChangeEvent = true;
          }
          try
          {
            if (change)
              this.OnCrossRefObjectDataChanged(this, null);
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
            CrossRefGridView.HandleException(this, ex);
          }
          finally
          {
            this.crossRefObject.HandleObjectEvent = false;
            countOfEventsInBuffer = 0;
            if (timerToClearObjectEventBuffer != null)
              timerToClearObjectEventBuffer.Start();
          }

        }
        finally
        {
          Cursor.Current = currentCursor;
        }
      }
      else if (timerToClearObjectEventBuffer != null)
        timerToClearObjectEventBuffer.Start();
    }

    private void OnDelete(object sender, EventArgs eventArgs)
    { 
      this.Delete();
    }

    /// <summary>
    /// Deletes the objects of the currently selected parent rows
    /// </summary>
    public void Delete()
    {
      if (crossRefGrid.Bodies[0] != null && this.currentSelection != null)
      {
        // Command UI updates stay frozen until all deletions are done.
        using (FreezeCommandUpdateUIHolder freeze = new FreezeCommandUpdateUIHolder(true))
        {
          if (transactionHost != null)
          {
            // All objects are collected first, so the walk over currentSelection ends before any
            // deletion can raise events.
            ArrayList objectsToDelete = new ArrayList();
            foreach (AreaDescription ad in currentSelection)
            {
              foreach (object rowidentifier in ad.RowIdentifiers)
              {
                if (rowidentifier is CrossRefParentItem)
                {
                  HmiObjectHandle hmiObjectHandle = (rowidentifier as CrossRefParentItem).HmiObjectHandle;

                  IHmiObject hmiObject = hmiObjectHandle.GetHmiObject(context).BaseHmiObject;

                  // Only parent rows are deleted, and undeletable objects and system messages are
                  // skipped.
                  if (!hmiObject.Undeletable && !TypeResolver.IsSystemMessage(hmiObject.HmiType))
                    objectsToDelete.Add(hmiObject);
                }
              }
            }

            if (objectsToDelete.Count > 0)
            {
              // All deletions share one transaction. A failing object is logged and the rest are
              // still deleted.
              using (UtahTransaction trans = UtahTransaction.CreateTransaction(new MultiLanguageString("DeleteObjects", typeof(CrossRefGridView)), transactionHost))
              {
                trans.CommitOnDispose = true;

                foreach (IHmiObject hmiObject in objectsToDelete)
                {
                  try
                  {
                    hmiObject.Delete();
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
                    CrossRefGridView.HandleException(this, ex);
                  }
                }
                UtahTransaction.FinishUtahTransaction(trans, true);
              }
            }
          }
        }
      }
    }


    private void OnColumnVisibleChanged(object sender, EventArgs eventArgs)
    {
      // toggle visible
      IMenuItemResource mir = sender as IMenuItemResource;
      if (mir != null)
      {
        string[] identInfo = mir.CommandID.Split('.');
        // An identifier containing '.' gives more than two parts and is ignored.
        if (identInfo.Length == 2)
        {
          switch (identInfo[0])
          {
            case "ColumnHide":
              ColumnVisibility(identInfo[1], false);
              break;
            case "ColumnUnhide":
              ColumnVisibility(identInfo[1], true);
              break;
          }
          FireDataChangedEvent();
        }
      }
    }
  }
}
