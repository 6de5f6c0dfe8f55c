using Galsavel.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldaNor
{
    /// <summary>
    /// A notice that shows its own window while its condition holds; the window is made when the
    /// condition starts to hold and closed when it stops, or when the user closes it.
    /// </summary>
    public abstract class Notification
    {
        NotificationForm form;

        public event NotificationFormCreatedHandler OnCreateForm;
        public event NotificationFormClosedHandler OnCloseForm;

        protected Notification()
        {
            Code = ChatLink.Empty;
            BackgroundColor = BackgroundColors.Grey;
        }

        /// <summary>
        /// time is the absolute UTC time, timeOfDay the UTC time of day.
        /// </summary>
        public void Update(TimeSpan time, TimeSpan timeOfDay)
        {
            if (CheckCondition(time, timeOfDay) && !Closed)
            {
                if (form == null)
                    CreateForm();
                else
                    form.SelectBitmap();
            }
            else if (form != null)
            {
                form.Close();
            }
        }

        private void CreateForm()
        {
            form = new NotificationForm(this);
            form.OnClosedByUser += form_OnClosedByUser;
            form.FormClosed += form_FormClosed;

            AddRegions();
            form.SelectBitmap();

            Shown = DateTime.UtcNow;
            form.Show();

            if (OnCreateForm != null)
                OnCreateForm(this, form);
        }

        void form_OnClosedByUser(object sender, FormClosingEventArgs e)
        {
            Closed = true;
        }

        void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            form = null;

            if (OnCloseForm != null)
                OnCloseForm(this);
        }

        /// <summary>
        /// Adds a region that copies Code when it is set and one that opens InfoLink when it is
        /// set, one above the other at the right edge of the form.
        /// </summary>
        protected virtual void AddRegions()
        {
            int left = form.ClientSize.Width - 24;

            if (Code.Header != ChatLinkHeader.None)
                form.AddRegion(new ChatLinkRegion(form, new Rectangle(left, 4, 20, 20), null, Code));

            if (!InfoLink.IsNullOrEmpty())
                form.AddRegion(new InfoLinkRegion(form, new Rectangle(left, 28, 20, 20), null, InfoLink));
        }

        protected virtual bool CheckCondition(TimeSpan now, TimeSpan timeOfDay)
        {
            return true;
        }

        public ChatLink Code { get; set; }

        public string InfoLink { get; set; }

        public BackgroundColors BackgroundColor { get; set; }

        public NotificationForm Form
        {
            get { return form; }
        }

        /// <summary>
        /// Set when the user closes the window; the window is not made again while it is set.
        /// </summary>
        public bool Closed { get; set; }

        public bool Visible
        {
            get { return form != null && form.Visible; }
        }

        /// <summary>
        /// UTC time the current window was shown.
        /// </summary>
        public DateTime Shown { get; private set; }

        public abstract Image Icon { get; }

        public abstract string Title { get; }

        public abstract string Description { get; }

        public abstract string Subscript { get; }
    }
}
