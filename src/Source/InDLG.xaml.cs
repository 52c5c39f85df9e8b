/*
 * A modal text prompt. The constructor fills the title, question and default answer, OK sets
 * DialogResult to true, and callers then read Answer.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace HexGenHexapodSizer
{
    /// <summary>
    /// Interaction logic for InDLG.xaml
    /// </summary>
    public partial class InDLG : Window
    {
        public InDLG(string Title, string question, string defaultAnswer="")
        {
            InitializeComponent();
            this.Title = Title;
            lblQuestion.Content = question;
            txtAnswer.Text = defaultAnswer;
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Selecting the default text after rendering lets the user replace it by typing
            // straight away.
            txtAnswer.SelectAll();
            txtAnswer.Focus();
        }

        public string Answer
        {
            get { return txtAnswer.Text; }
        }
    }
}
