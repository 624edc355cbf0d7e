/*
 * Places a RewireView above a bottom-docked info label as a wizard page and reacts to the dialog
 * buttons. The constructor builds the view and points its rewireViewWithLabel back at this
 * control. On Ok, if the grid holds no rewired items yet, a preview runs first, then the snap-in's
 * preview grid shows the items. On Finish or Apply, the splitter position is saved as a user
 * setting when a customization service exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.Manager;
using Siemens.Welrator.Hmi.Utah.Common.Base.Undo;
using Siemens.Welrator.Hmi.Utah.Text;
using Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog;
using Siemens.Welrator.Hmi.Utah.CrossReference;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    public class RewireViewWithLabel : Common.UI.Controls.UserControl, IWizardPageNotification, IDialogActionNotification
    {
		internal ISnapIn inSnapIn;

        internal RewireView rewireView;
        internal Common.UI.Controls.Label labelInfo;
		private IContext context;
		private System.ComponentModel.Container components = null;

        public RewireViewWithLabel(IContext context, ISnapIn snapIn)
        {
            this.context = context;
            this.inSnapIn = snapIn;
            InitializeComponent();
            // InitializeComponent runs first so labelInfo exists before the view is added and
            // before any resize reads its height.
            rewireView = new RewireView(context, snapIn);
			Controls.Add (rewireView);

            rewireView.rewireViewWithLabel = this;

            this.SetAutotestId("5F9BD799-31E9-4c03-B6F0-E92707CBB667");
            this.SetAutotestInfo("RewireViewWithLabel");
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (rewireView != null)
                {
                    Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView.SafeRemoveControlFromContainer(this, rewireView);
                    rewireView.Dispose();
                    rewireView = null;
                }

                if (labelInfo != null)
                {
                    Siemens.Welrator.Hmi.Utah.CrossReference.CrossRefGridView.SafeRemoveControlFromContainer(this, labelInfo);
                    labelInfo.Dispose();
                    labelInfo = null;
                }

                if (components != null)
				{
					this.components.Dispose();
				}

				this.context = null;
				this.inSnapIn = null;
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
            this.labelInfo = new Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Label();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelInfo.Font = Siemens.Welrator.Hmi.Utah.Text.FontGenerator.GenerateFont("Tahoma", 8.25F);
            this.labelInfo.Image = null;
            this.labelInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelInfo.ImageIndex = 0;
            this.labelInfo.Location = new System.Drawing.Point(0, 126);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(150, 24);
            this.labelInfo.TabIndex = 0;
            this.labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RewireViewWithLabel
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInfo});
            this.Name = "RewireViewWithLabel";
            this.ResumeLayout(false);

		}
		#endregion

		protected override void OnResize(EventArgs eventArgs)
		{
            // Resize can arrive during teardown, so a disposed control does nothing.
            if (this.IsDisposed)
                return;

            if (rewireView != null)
            {
                // The view fills the client area above the label; for example, a 150-high client
                // with the 24-high label leaves 126 for the view.
                rewireView.Size = new Size(ClientSize.Width, ClientSize.Height - labelInfo.Height);
            }
			base.OnResize(eventArgs);
        }

		#region IWizardPageNotification Members
		public void WizardPageActivating(bool bActivate)
		{

		}

        public void WizardPageActivated(bool bActivate)
		{
            // Only activation updates the autotest info; deactivation does nothing.
            if (bActivate == true)
            {
                DialogHelper.UpdateAutoTestInfo(this, "REWIRE_WIZARD_REWIRE_PAGE");
            }
        }
		#endregion

		#region IDialogActionNotification Members
        public void DialogAction(DialogButtons dlgButton)
		{
			if( dlgButton == DialogButtons.Ok )
			{
                // With nothing rewired yet, the preview button handler is called directly so the
                // Ok path still has items to show.
                if (rewireView.CrossRefGridView.CrossRefObject.RewiredChildItems.Count == 0)
                {
                    rewireView.rewireOption.buttonPreview_click(this, null);
                }
                (inSnapIn as FindReplaceSnapIn).previewGridView.ShowPreViewItems();
			}
			if( dlgButton == DialogButtons.Finish || dlgButton == DialogButtons.Apply )
			{
                // The position is saved on both Finish and Apply; without the service it is not
                // kept.
                ICustomizationService cs = context.GetService(typeof(ICustomizationService)) as ICustomizationService;
				if( cs != null )
				{
                    cs.SaveSetting(CustomizationTypes.User, "SplitPosition", rewireView.SplitPosition);
				}
			}
		}
        #endregion
            
    }               
}
