// Stand-in for the host workbench framework: the wizard dialog and the notifications its pages get.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Welrator.Hmi.Utah.Common.UI.Controls.Dialog
{
    /// <summary>
    /// Buttons of a dialog, as told to its pages, and the button options of a wizard.
    /// </summary>
    [Flags]
    public enum DialogButtons
    {
        None = 0,
        Ok = 0x01,
        Apply = 0x02,
        Back = 0x04,
        Finish = 0x08,
        NoCancelHelpEnabled = 0x10,
        NoHelpVisible = 0x20
    }

    /// <summary>
    /// Look of a dialog.
    /// </summary>
    public enum DialogStyle
    {
        Normal
    }

    /// <summary>
    /// A wizard page that wants to know when it is left or shown.
    /// </summary>
    public interface IWizardPageNotification
    {
        void WizardPageActivating(bool bActivate);

        void WizardPageActivated(bool bActivate);
    }

    /// <summary>
    /// A dialog page that wants to know which button the user pressed.
    /// </summary>
    public interface IDialogActionNotification
    {
        void DialogAction(DialogButtons dlgButton);
    }

    /// <summary>
    /// A wizard: pages shown one after the other.
    /// </summary>
    public interface IWizardDialog
    {
        string Title { get; set; }

        string AutoTestInfo { get; set; }

        DialogStyle Style { get; set; }

        DialogButtons Buttons { get; set; }

        Size ForceMinSize { get; set; }

        void Add(Control[] pages);

        DialogResult Show();
    }

    /// <summary>
    /// Helpers for dialog pages (autotest ids are not kept by the stand-in).
    /// </summary>
    public static class DialogHelper
    {
        public static void UpdateAutoTestInfo(Control control, string autoTestInfo)
        {
        }
    }

    /// <summary>
    /// A modal wizard: pages in the order added, with Back, Next, Finish and Cancel.
    /// Next tells the page being left <see cref="DialogButtons.Ok"/>; Finish tells every page
    /// <see cref="DialogButtons.Finish"/> and closes with <see cref="DialogResult.OK"/>; Cancel
    /// closes with <see cref="DialogResult.Cancel"/>. Pages hear when they are left and shown.
    /// Help is not offered.
    /// </summary>
    public class WizardDialog : Form, IWizardDialog
    {
        private readonly ArrayList pages = new ArrayList();
        private readonly Panel pagePanel = new Panel();
        private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
        private readonly Button backButton = new Button();
        private readonly Button nextButton = new Button();
        private readonly Button finishButton = new Button();
        private readonly Button cancelButton = new Button();
        private DialogButtons buttons;
        private Size forceMinSize;
        private int current = -1;

        public WizardDialog()
        {
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            MinimizeBox = false;
            pagePanel.Dock = DockStyle.Fill;
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Height = 36;
            backButton.Text = "< Back";
            nextButton.Text = "Next >";
            finishButton.Text = "Finish";
            cancelButton.Text = "Cancel";
            backButton.Click += OnBackClick;
            nextButton.Click += OnNextClick;
            finishButton.Click += OnFinishClick;
            cancelButton.Click += OnCancelClick;
            buttonPanel.Controls.AddRange(new Control[] { cancelButton, finishButton, nextButton, backButton });
            Controls.Add(pagePanel);
            Controls.Add(buttonPanel);
            CancelButton = cancelButton;
            backButton.Visible = false;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string AutoTestInfo { get; set; }

        public DialogStyle Style { get; set; }

        /// <summary>
        /// The button options; <see cref="DialogButtons.Back"/> shows the Back button.
        /// </summary>
        public DialogButtons Buttons
        {
            get { return buttons; }
            set
            {
                buttons = value;
                backButton.Visible = (value & DialogButtons.Back) != 0;
            }
        }

        public Size ForceMinSize
        {
            get { return forceMinSize; }
            set
            {
                forceMinSize = value;
                MinimumSize = value;
            }
        }

        /// <summary>
        /// Adds pages after those already there; the wizard takes the size of the first page.
        /// </summary>
        public void Add(Control[] newPages)
        {
            foreach (Control page in newPages)
            {
                if (pages.Count == 0)
                    ClientSize = new Size(page.Width, page.Height + buttonPanel.Height);
                pages.Add(page);
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                pagePanel.Controls.Add(page);
            }
        }

        /// <summary>
        /// Shows the first page and runs the wizard modally.
        /// </summary>
        DialogResult IWizardDialog.Show()
        {
            if (pages.Count > 0)
                ShowPage(0);
            return ShowDialog();
        }

        private void ShowPage(int index)
        {
            Control leaving = current >= 0 && current < pages.Count ? (Control)pages[current] : null;
            Control coming = (Control)pages[index];
            if (leaving is IWizardPageNotification)
                ((IWizardPageNotification)leaving).WizardPageActivating(false);
            if (coming is IWizardPageNotification)
                ((IWizardPageNotification)coming).WizardPageActivating(true);
            if (leaving != null)
                leaving.Visible = false;
            coming.Visible = true;
            coming.BringToFront();
            current = index;
            if (leaving is IWizardPageNotification)
                ((IWizardPageNotification)leaving).WizardPageActivated(false);
            if (coming is IWizardPageNotification)
                ((IWizardPageNotification)coming).WizardPageActivated(true);
            backButton.Enabled = index > 0;
            nextButton.Enabled = index < pages.Count - 1;
            finishButton.Enabled = index == pages.Count - 1;
        }

        private void OnBackClick(object sender, EventArgs e)
        {
            if (current > 0)
                ShowPage(current - 1);
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            if (current < 0 || current >= pages.Count - 1)
                return;
            IDialogActionNotification page = pages[current] as IDialogActionNotification;
            if (page != null)
                page.DialogAction(DialogButtons.Ok);
            ShowPage(current + 1);
        }

        private void OnFinishClick(object sender, EventArgs e)
        {
            foreach (Control page in pages)
            {
                IDialogActionNotification notification = page as IDialogActionNotification;
                if (notification != null)
                    notification.DialogAction(DialogButtons.Finish);
            }
            DialogResult = DialogResult.OK;
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
