/*
 * A wizard page listing the objects a rewire will change, one row per item with its name, icon,
 * property, original value, rewire target, path, info text and comment. The constructor builds a
 * label and a grid, binds the grid to a PreviewGridViewData source and hands column layout,
 * persistence and header help to a UtahGridAdapter. ShowPreViewItems later pulls the rewired child
 * items from the snap-in's cross-reference view and refills the grid. A right click on the column
 * header rebuilds a context menu of toggle items that hide or unhide columns. On Finish or Apply
 * the page saves the split position of the rewire view as a user setting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.DataBinding;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.TableControl;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.UtahGridAdapter;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.inPlaceEditors;
using Siemens.Welrator.Hmi.Utah.Common.Mapping;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.UtahDependencies;
using Siemens.Welrator.Hmi.Utah.Common.UI.Theme;
using Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.DropDownEditors;
using Siemens.Welrator.Hmi.Utah.Common.UI.Api.DropDownComboBox;
using Siemens.Welrator.Hmi.Utah.Text;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using System.Collections;



namespace Siemens.Welrator.Hmi.Utah.FindReplace {
	/// <summary>
	/// Wizard page that shows a preview of the items that will be rewired.
	/// </summary>
	public class PreviewGridView : Siemens.Welrator.Hmi.Utah.Common.UI.Controls.UserControl, IWizardPageNotification, IDialogActionNotification
	{
		#region consts

		/// <summary>
		/// Margin in pixels kept around the grid on the left, right and bottom, and used as the
		/// label's left offset.
		/// </summary>
		private const int	edge					= 10;


		#endregion



		#region private members

		private Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label label1;

		private System.ComponentModel.Container components; 
		/// <summary>
		/// Created in InitializeComponent, so it must exist before InitGrid runs. Dispose sets it
		/// to null, which makes any later Dispose call skip the cleanup block.
		/// </summary>
		private IGrid									previewGrid					= null;
		/// <summary>
		/// Row source for body 0 of the grid; it stays empty until ShowPreViewItems fills it.
		/// </summary>
		private PreviewGridViewData						previewGridViewData			= null;

		private IContext								context						= null;
		
		/// <summary>
		/// ShowPreViewItems and DialogAction cast this to FindReplaceSnapIn and follow its members
		/// without a null check.
		/// </summary>
		private ISnapIn									inSnapIn					= null;

		// for Multi Language Support
		internal ResourceManager						myResourceManager			= null;

		/// <summary>
		/// Holds the column descriptions and applies them to previewGrid in Setup; disposed before
		/// the data source and the grid.
		/// </summary>
		private UtahGridAdapter							gridAdapter					= null;

		// automatic test ID
		string											autoTestID					= "0866AC3F-7768-4f93-A98E-FB9E45F93BA0";

		/// <summary>
		/// Passed to the column header help support so header help resolves against this object.
		/// </summary>
		private object prototypeObj;
		/// <summary>
		/// Created on the first right click in the column header and refilled on every later one;
		/// Dispose strips its items and disposes it.
		/// </summary>
		IContextMenuResource					columnHeaderContextMenu		= null;
		/// <summary>
		/// Taken from the context service in the constructor; AddColumnHideMenuItems creates both
		/// the empty menu and every menu item through it.
		/// </summary>
		IResourceManager						resourceManager				= null;

		#endregion

		#region construction / destruction
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="inSnapIn"></param>
		/// <param name="protoTypeObj">the proto type object for context sentsitive help</param>
		///
		public PreviewGridView(
			IContext context,
			ISnapIn inSnapIn,
			object protoTypeObj)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// store the context and in snapIn on local members
			this.context = context; 
			// The order matters: previewGrid must already exist for InitGrid, and
			// myResourceManager must be set before InitGrid because the header help support
			// receives it.
			this.inSnapIn = inSnapIn;

			// store the given prototype object
			this.prototypeObj = protoTypeObj;

			// get the resource manager
			if( resourceManager == null)
				resourceManager = context.GetService( typeof( IResourceManager)) as IResourceManager;

			// load the resource manager stream from the snapin assembly
			myResourceManager = new ResourceManager( "Siemens.Welrator.Hmi.Utah.FindReplace." + this.GetType().Name,
				Assembly.GetExecutingAssembly());

			// initialize the GridControl
			InitGrid();

			// Runs after InitGrid because it writes captions into the column header items that
			// InitGrid has configured.
			InitStrings();

			// setup for automatic test
			SetupAutoTest();

		}


		/// <summary>
		/// initialize the gridcontrol
		/// </summary>
		private void InitGrid()
		{
			// generate the gridcontrol
			previewGrid.StockLayout = StockLayout.ListView;

			// fill the rewire preview list
			previewGridViewData = new PreviewGridViewData( this.context, inSnapIn, this );

			// Pass information for the grid control how to access the data
			previewGrid.Bodies[0].GridData = previewGridViewData;

			// Initialize the Cell Painter and Cell Editor
			CellPainter	stringPainter					= new StringCellPainter();
			// This painter serves only the Name column, which draws the indent lines and the
			// expand/collapse glyph.
			stringPainter.IndentLineColor = Colors.GridIndentLineColor;
			stringPainter.IndentRectColor = Colors.GridIndentRectColor;
			stringPainter.ExpandCollapseImageColor = System.Drawing.Color.Blue;

			// Painter for the Icon cells of the body; the header of that column gets its own
			// painter further down.
			ImageCellPainter imagePainter			= new ImageCellPainter();
			imagePainter.Alignment					= ImageCellPainter.ImageAlignment.Justify;
		
			ColumnDescription[] columnDesc			= null;
			// Eight columns in display order; the fourth argument is the width in pixels. RewireTo
			// is the only column given a cell editor, so it is the only cell the user can edit.
			columnDesc								= new ColumnDescription[] 
			{
				new ColumnDescription("Name", stringPainter, null, 150, true),
				new ColumnDescription("Icon", imagePainter, null, 38, false),
				new ColumnDescription("NameOfProperty", new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.StringCellPainter(), null, 150, false),
				new ColumnDescription("Original", new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.StringCellPainter(), null, 150, false),
				new ColumnDescription("RewireTo", new UITypeCellPainter(context), new UITypeCellEditor(context), 150, false),
				new ColumnDescription("Path", new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.StringCellPainter(), null, 150, false),
				new ColumnDescription("InfoText", new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.StringCellPainter(), null, 150, false),
				new ColumnDescription("Comment", new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Plugins.StringCellPainter(), null, 150, false),
			};

			// Indices 0, 1 and 5 are Name, Icon and Path; the other columns stay unsortable.
			columnDesc[0].Sortable = true;
			columnDesc[1].Sortable = true;
			columnDesc[5].Sortable = true;

			//UtahGridAdapter startup
			gridAdapter = new UtahGridAdapter(context, columnDesc, autoTestID);
			if (gridAdapter != null)
			{
				// Column layout persistence is switched on, and header help uses the first column
				// header together with the page's resource manager and prototype object.
				gridAdapter.Persistency = true;
				gridAdapter.HelpSupportColumnHeader = new ColumnHeaderHelpSupport( previewGrid.ColumnHeaders[0], this.myResourceManager, this.prototypeObj);

				// Both adapter context menus are off; the header menu comes from
				// OnGridColumnHeaderMouseDown instead.
				gridAdapter.BodyContextMenuMode = UtahGridAdapter.ContextMenuModes.Disabled;
				gridAdapter.ColumnHeaderContextMenuMode = UtahGridAdapter.ContextMenuModes.Disabled;
				gridAdapter.Setup(previewGrid, null, this.myResourceManager, HmiObjectHandle.Empty, null);
			}
		
			// The Icon header gets an image header painter, and its caption cell gets the image
			// item hash. The changed description is assigned back to the caption item.
			UtahColumnImageHeaderPainter		iconColPainter	= new UtahColumnImageHeaderPainter();
			iconColPainter.Alignment						= UtahColumnImageHeaderPainter.ImageAlignment.Justify;
			previewGrid.ColumnHeaders[0].Columns["Icon"].Painter	= iconColPainter;

			CellDescription cellDesc = previewGrid.ColumnHeaders[0].CaptionItems["Icon", 0];	
			cellDesc.ItemHash = CrossRefGridViewData.ImageItemHash;
			cellDesc.Content.WriteAttribute(1);
			previewGrid.ColumnHeaders[0].CaptionItems["Icon", 0] = cellDesc;

			// Subscribed here and detached again in Dispose.
			previewGrid.ColumnHeaders[0].BaseControl.MouseDown += new MouseEventHandler(OnGridColumnHeaderMouseDown);
			
			// call IGridOperation.DoOperation to refresh the whole table. 
			// Must called after any UI changes not only by modifying  DataSource of the grid.
			previewGrid.DoOperation();
		}


		/// <summary>
		/// Registers the id and description that automatic tests use to find this page.
		/// </summary>
		void SetupAutoTest() {
			SetAutotestId( "B617C8E5-9AD6-4af9-A0E0-7B839A15A84B");
			SetAutotestInfo( "Preview GridView for Rewire");
		}

		/// <summary>
		/// initialize the multible language strings that depends on
		/// the current selected culture
		/// </summary>
		private void InitStrings()
		{
			// Without a resource manager the label keeps its default text from InitializeComponent
			// and the captions stay unchanged.
			if (myResourceManager == null)
				return;
            label1.Text = GetMultiLanguageString("ObjectRewired");

            SetColumnHeaderCaption();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// A second call (the wizard disposes its pages before the snap-in does) finds the
			// grid already released.
			if( disposing && previewGrid != null ) {

				// The items are walked from the end because RemoveItem shrinks ListOfItems, so
				// lower indices stay valid. Every item has its Click handler detached and is
				// disposed when it is a bar item.
				if (previewGrid.ColumnHeaders[0] != null && columnHeaderContextMenu != null)
				{
					for(int i = columnHeaderContextMenu.ListOfItems.Count - 1; i >= 0; i--)
					{
						IMenuItemResource menuItemResource = columnHeaderContextMenu.ListOfItems[i] as IMenuItemResource;
						if (menuItemResource != null)
						{
							string firstPartOfCommand = GetFirstPartOfCommandId(menuItemResource.CommandID);

							if (firstPartOfCommand.Equals("ColumnHide") || firstPartOfCommand.Equals("ColumnUnhide"))
							{
								// remove it from the context menue
								columnHeaderContextMenu.RemoveItem(menuItemResource);
							}

							// remove the eventhandler
							menuItemResource.Click -= this.OnColumnVisibleChanged;

							// maybe dispose the control
							DevExpress.XtraBars.BarItem barItem = menuItemResource as DevExpress.XtraBars.BarItem;
							if (barItem != null)
								barItem.Dispose();

						}
					}
					// The menu is released and disposed when it is a popup menu, then dropped so
					// nothing reuses it.
					columnHeaderContextMenu.Release();
				
					DevExpress.XtraBars.PopupMenu popupMenu = columnHeaderContextMenu as DevExpress.XtraBars.PopupMenu;
					if (null != popupMenu)
						popupMenu.Dispose();
					columnHeaderContextMenu = null;
				}

				// Detach this class from column header of the grid.
				previewGrid.ColumnHeaders[0].BaseControl.MouseDown -= new MouseEventHandler(OnGridColumnHeaderMouseDown);
                
				// dispose the gridAdapter
				if (gridAdapter != null)
				{
					// Each reference is cleared after disposal, so a repeated Dispose finds
					// nothing to free.
					gridAdapter.Dispose();
					gridAdapter = null;
				}

				// dispose the gridViewData
				if (previewGridViewData != null)
				{
					previewGridViewData.Dispose();
					previewGridViewData = null;
				}
				// dispose the gridcontrol
				if(previewGrid != null)
				{
					// The grid control is removed from this control's container before it is
					// disposed.
					CrossRefGridView.SafeRemoveControlFromContainer(this, previewGrid as Control);
					previewGrid.Dispose();
					previewGrid = null;
				}

				if(components != null)
				{
					components.Dispose();
				}

				// release inSnapIn reference
				this.inSnapIn = null;
				

				// free resource manager
				if( myResourceManager != null) {
					// Frees the resource sets this manager has cached.
					myResourceManager.ReleaseAllResources();
					myResourceManager = null;
				}
				
				resourceManager = null;
			}
			// The base class is called on every path, including when disposing is false.
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            // 
            // label1
            // 
            this.label1.Location = new Point(edge, 0);
            this.label1.Size = new System.Drawing.Size(ClientSize.Width - 2 * edge, 40);
            this.label1.Text = "The following items will be rewired";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            this.label1.Font = FontGenerator.GenerateFont("Arial", 12, FontStyle.Bold);
            Controls.Add(label1);

			// this is the gridcontrol
			this.previewGrid				= new Siemens.Welrator.Hmi.Utah.Common.UI.GridControl.Grid();
			this.previewGrid.BaseControl.Anchor	= AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

			this.previewGrid.BaseControl.Font		= FontGenerator.GenerateFont("Arial", 10);
			this.previewGrid.ForeColor				= Color.Black;
			this.previewGrid.GridData				= null;
			this.previewGrid.RowHeight				= 22;

            this.previewGrid.BaseControl.Location = new Point(edge, 40);
			this.previewGrid.BaseControl.Dock		= System.Windows.Forms.DockStyle.None;
			this.previewGrid.BaseControl.Width		= this.ClientSize.Width - 2 * edge;
            this.previewGrid.BaseControl.Height     = this.ClientSize.Height - this.previewGrid.BaseControl.Top - edge;


            // 
            // PreviewGridView
            // 
            this.ClientSize = new Size( 855, 550);
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.previewGrid.BaseControl
																	   });
			this.Name					= "PreviewGridView";
			this.Size					= new System.Drawing.Size(292, 273);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The label spans the full client width. The grid keeps its top and an edge margin on the
		/// left, right and bottom. For example, a client area of 855 by 550 with the grid top at 40
		/// gives a grid width of 835 and a height of 550 - 40 - 10 = 500.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
            label1.Width = ClientSize.Width;
            previewGrid.BaseControl.Width = ClientSize.Width - 2 * edge;
            previewGrid.BaseControl.Height = ClientSize.Height - previewGrid.BaseControl.Top - edge;
			base.OnResize (e);
		}


		/// <summary>
		/// Reloads the label and the column captions, then reapplies the Icon header painter and
		/// caption the same way InitGrid does. An out-of-memory exception is rethrown, and any
		/// other exception goes to the snap-in's handler.
		/// </summary>
		internal void OnCultureChanged(object sender, HmiObjectEventArgs args) 
		{


			try 
			{
				InitStrings();


				UtahColumnImageHeaderPainter		iconColPainter	= new UtahColumnImageHeaderPainter();
				iconColPainter.Alignment						= UtahColumnImageHeaderPainter.ImageAlignment.Justify;
				previewGrid.ColumnHeaders[0].Columns["Icon"].Painter	= iconColPainter;

				CellDescription cellDesc = previewGrid.ColumnHeaders[0].CaptionItems["Icon", 0];	
				cellDesc.ItemHash = CrossRefGridViewData.ImageItemHash;
			    cellDesc.Content.WriteAttribute( 1);
			    previewGrid.ColumnHeaders[0].CaptionItems["Icon", 0] = cellDesc;
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch(Exception ex) 
			{
				FindReplaceSnapIn.HandleException("PreviewGridView:OnCultureChanged", this, ex);
			}
		}



		/// <summary>
		/// Each column identifier doubles as its resource id. Icon gets no text caption because its
		/// header shows an image.
		/// </summary>
		private void SetColumnHeaderCaption() 
		{
			//  create the multilanguage strings
			try 
			{
					string str = GetMultiLanguageString("Name");
			        previewGrid.ColumnHeaders[0].CaptionItems["Name", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("Original");
			        previewGrid.ColumnHeaders[0].CaptionItems["Original", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("RewireTo");
			        previewGrid.ColumnHeaders[0].CaptionItems["RewireTo", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("NameOfProperty");
			        previewGrid.ColumnHeaders[0].CaptionItems["NameOfProperty", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("Comment");
			        previewGrid.ColumnHeaders[0].CaptionItems["Comment", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("InfoText");
			        previewGrid.ColumnHeaders[0].CaptionItems["InfoText", 0].Content.WriteAttribute( str);

				    str = GetMultiLanguageString("Path");
					previewGrid.ColumnHeaders[0].CaptionItems["Path", 0].Content.WriteAttribute( str);

			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch(Exception ex) 
			{
				FindReplaceSnapIn.HandleException("PreviewGridView:SetColumnHeaderCaption", this, ex);
			}


		}

		/// <summary>
		/// generate the multi language string
		/// </summary>
		/// <param name="resID"></param>
		/// <returns></returns>
		private string GetMultiLanguageString(string resID) 
		{
			// Looks up the string by resource id, scoped to the PreviewGridView type.
			MultiLanguageString multiLanguageString = new MultiLanguageString(resID, typeof(PreviewGridView));
			return multiLanguageString.ToString();
		}



		/// <summary>
		/// Refills the data source from the rewired child items, rebuilds the body, then selects
		/// the first item by its Name key, or clears the selection when the list is empty.
		/// </summary>
		internal void ShowPreViewItems()
		{
			ArrayList rewiredChildItems = (inSnapIn as FindReplaceSnapIn).rewireViewWithLabel.rewireView.crossRefGridView.CrossRefObject.RewiredChildItems;
			previewGridViewData.FillDataFromListOfChildItems( rewiredChildItems);
			previewGrid.Bodies[0].Rebuild();
			if (rewiredChildItems.Count > 0)
				previewGrid.Bodies[0].CreateSelection(new string[] {"Name"}, new object[] {rewiredChildItems[0]});
			else
				previewGrid.Bodies[0].ClearSelection();

			Refresh();
		}

		// IGridContextMenu
		protected void OnGridColumnHeaderMouseDown( object sender, MouseEventArgs eventArgs) {
			// Only the right button opens the menu. It is rebuilt on each click so the check marks
			// match the current column visibility, and it opens at the click point converted to
			// screen coordinates.
			if( eventArgs.Button == MouseButtons.Right ) {
				AddColumnHideMenuItems();
				columnHeaderContextMenu.Show((Control)sender, ((Control)sender).PointToScreen( new Point( eventArgs.X, eventArgs.Y)));
			}
		}


		/// <summary>
		/// You can obtain the first part of the command ID sorted by '.'.
		/// If there is no '.', an empty string will be returned.
		/// </summary>
		/// <param name="commandId">The command id.</param>
		/// <returns></returns>
		protected string GetFirstPartOfCommandId(string commandId)
		{
			// The test is > 0, so a dot in the first position also yields an empty string. For
			// example, "ColumnHide.Path" gives "ColumnHide", while ".Path" and "Path" both give
			// "".
			if (commandId != null && (commandId.IndexOf('.') > 0))
			{
				return commandId.Substring(0, commandId.IndexOf('.')); 
			}
			return "";
		}
	
		/// <summary>
		/// Adds the menu items to the resource.
		/// </summary>
		private void AddColumnHideMenuItems()
		{
		
			// The menu is created lazily on the first call, then its items are rebuilt on every
			// call.
			if (columnHeaderContextMenu == null)
			{
				columnHeaderContextMenu = resourceManager.CreateEmptyContextMenu();
			}

			if (previewGrid.ColumnHeaders[0] != null && columnHeaderContextMenu != null)
			{
				// The previous items are removed from the end backwards. Each one has its Click
				// handler detached and is released, so repeated right clicks do not stack
				// handlers.
				for(int i = columnHeaderContextMenu.ListOfItems.Count - 1; i >= 0; i--)
				{
					IMenuItemResource menuItemResource = columnHeaderContextMenu.ListOfItems[i] as IMenuItemResource;
					if (menuItemResource != null)
					{
						string firstPartOfCommand = GetFirstPartOfCommandId(menuItemResource.CommandID);

						if (firstPartOfCommand.Equals("ColumnHide") || firstPartOfCommand.Equals("ColumnUnhide"))
						{
							// remove it from the context menue
							columnHeaderContextMenu.RemoveItem(menuItemResource);
						}

						// remove the eventhandler
						menuItemResource.Click -= this.OnColumnVisibleChanged;

						// release it
						menuItemResource.Release();

						// maybe dispose the control
						DevExpress.XtraBars.BarItem barItem = menuItemResource as DevExpress.XtraBars.BarItem;
						if (barItem != null)
							barItem.Dispose();

					}
				}
				
				// These track how many columns are visible and the last visible column whose item
				// is enabled; they decide the final lock step below.
				int countOfColumnVisible = 0;
				IMenuItemResource lastColumnWhichIsVisible = null;
				
				bool firstItem = true;
				foreach(Column column in previewGrid.ColumnHeaders[0].Columns)
				{
					if (context != null)
					{
						// Get Id and caption from column header
						string caption = column.Identifier;
						CellDescription cellDesc = previewGrid.ColumnHeaders[0].CaptionItems[column.Identifier, 0];	
						if (cellDesc != null)
						{
							if (cellDesc.Content.ReadAttribute() is string)
								caption = cellDesc.Content.ReadAttribute() as string;
						
							// Get caption text for the icon column separately since the icon column has bitmap item.
							if (column.Identifier == "Icon")
							{
								caption = GetMultiLanguageString("Icon");
								if (caption == null || caption == String.Empty)
								{
									caption = new PropertyDescriptorLocalizer(typeof(Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView)).GetString("Icon");
								}
							}
						}
						// Create menu item
						IMenuItemResource menuItemResource = resourceManager.CreateResource(caption, column.Identifier + ".ColumnHide",
							"", (column.Visible ? "ColumnHide." : "ColumnUnhide.") + column.Identifier,
							null, ResourceType.WeakRefrence, null, false, firstItem, context)
							as IMenuItemResource;

						if (menuItemResource != null)
						{
							bool enabled = true;
							
							menuItemResource.Style = IMenuItemResourceIDs.ToggleButtonString;

							// Name, NameOfProperty, Original and RewireTo can never be toggled,
							// and neither can any locked column.
							if (column.Identifier == "Name" || column.Identifier == "NameOfProperty" ||
								column.Identifier == "Original" || column.Identifier == "RewireTo")
								enabled = false;

							menuItemResource.Enabled = (enabled &&(!column.Lock));
							menuItemResource.Checked = column.Visible;
							columnHeaderContextMenu.AddItem(menuItemResource);
							firstItem = false;

							// Visible disabled columns count toward the total but are never chosen
							// as lastColumnWhichIsVisible.
							if (column.Visible)
							{
								countOfColumnVisible += 1;

								if (menuItemResource.Enabled)
									lastColumnWhichIsVisible = menuItemResource;
							}

							menuItemResource.Click += this.OnColumnVisibleChanged;
						}
					}
				}

				// When exactly one column is visible and its item is enabled, that item is
				// disabled so the last column cannot be hidden. For example, with only Path
				// visible the count is 1, and the Path item is greyed out.
				if (countOfColumnVisible == 1 && lastColumnWhichIsVisible != null)
				{
					lastColumnWhichIsVisible.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The command id is split at dots. "ColumnHide.Path" becomes ["ColumnHide", "Path"] and
		/// hides Path. An id that does not split into exactly two parts, or has an unknown first
		/// part, is ignored.
		/// </summary>
		private void OnColumnVisibleChanged(object sender, EventArgs eventArgs)
		{
			IMenuItemResource menuItemResource = sender as IMenuItemResource;

			if (menuItemResource != null)
			{
				string[] commandSplit = menuItemResource.CommandID.Split('.');
				if (commandSplit.Length == 2)
				{
					switch (commandSplit[0]) 
					{
						case "ColumnHide":
							this.ColumnVisibility(commandSplit[1], false);
							break;
						case "ColumnUnhide":
							this.ColumnVisibility(commandSplit[1], true);
							break;
					}
				}
			}
		}

		/// <summary>
		/// change the column visibility
		/// </summary>
		/// <param name="columnIdent"></param>
		/// <param name="visible"></param>
		protected void ColumnVisibility(string columnIdent, bool visible)
		{
			// The column is looked up by identifier in body 0; an unknown identifier leaves
			// everything unchanged.
			if (ColumnHeader != null)
			{
				Column column = null;

				
					column = previewGrid.Bodies[0].Columns[columnIdent];
			

				if (column != null)
				{
					column.Visible = visible;
				}
			}
		}

		/// <summary>
		/// returns the grid control element for the column header
		/// </summary>
		/// <value></value>
		public IGridColumnHeader ColumnHeader
		{
			// Returns the first column header, or null once the grid is disposed or has no
			// headers.
			get
			{
				if ((previewGrid != null) && (previewGrid.ColumnHeaders.Count > 0))
				{
					return previewGrid.ColumnHeaders[0];
				}

				return null;
			}
		}

		#region IWizardPageNotification Member

		public void WizardPageActivating(bool bActivate)
		{
			
		}

		/// <summary>
		/// The automatic test info is updated only when the page becomes active, not when it is
		/// left.
		/// </summary>
		public void WizardPageActivated(bool bActivate)
		{
			if(bActivate == true) 
			{
				DialogHelper.UpdateAutoTestInfo(this, "REWIRE_WIZARD_PREVIEW_PAGE");
			}

		}

		#endregion

		#region IDialogActionNotification Member

		/// <summary>
		/// Only Finish and Apply store anything; every other button returns without saving. The
		/// split position is written as a user setting when the customization service is available.
		/// </summary>
		public void DialogAction(DialogButtons dlgButton)
		{
            if (dlgButton == DialogButtons.Finish || dlgButton == DialogButtons.Apply)
			{
				Siemens.Welrator.Hmi.Utah.Common.Services.ICustomizationService customServ = context.GetService(typeof(ICustomizationService)) as ICustomizationService;
				if (customServ != null)
				{
                    FindReplaceSnapIn snapIn = inSnapIn as FindReplaceSnapIn;

                    // save the new sizes
					customServ.SaveSetting(CustomizationTypes.User, "SplitPosition", snapIn.rewireViewWithLabel.rewireView.SplitPosition);
				}

			}
		}

		#endregion
	}
}
