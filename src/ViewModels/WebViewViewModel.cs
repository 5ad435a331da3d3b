/*
 * Holds a fixed title string given at construction.
 */
namespace President.ViewModels
{
    public class WebViewViewModel : BasicViewModel
    {
        private string m_title;

        public WebViewViewModel(string title)
        {
            m_title = title;
        }

        public string title
        {
            get { return m_title; }
        }
    }
}
