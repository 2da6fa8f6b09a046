/*
 * A static navigator that drives one `MainWindow`. It keeps each page it leaves on a stack so
 * `SwitchBack` can return to it, and it passes window closing on to the current page and every
 * stacked page that implements `IWindowClosing`.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Gui.Windows;

namespace Jalredex.MPJ6Controller.Gui.Pages.Switchers
{
    class PageSwitcher
    {
        /// <summary>
        /// Must be assigned before the first `Switch`, since `Switch` calls `Navigate` on it.
        /// </summary>
        public static MainWindow pageSwitcher;

        private static readonly Stack<Page> _history = new Stack<Page>();
        private static Page _currentPage = null;

        public static void Switch(Page page, Page previousPage)
        {
            if (page != null)
            {
                pageSwitcher.Navigate(page);
                _currentPage = page;

                if (previousPage != null)
                {
                    // A null previous page leaves the history unchanged, which is how `SwitchBack`
                    // and replacement switches avoid growing the stack.
                    _history.Push(previousPage);
                }
            }
        }

        public static void SwitchBack()
        {
            if (_history.Count > 0)
            {
                Page page = _history.Pop();

                if (page != null)
                {
                    // Passing null means the page being left is not pushed back, so repeated back
                    // steps walk down the stack.
                    Switch(page, null);
                }
            }
        }

        internal static void NotifyWindowClosing(object sender, CancelEventArgs e)
        {
            //close current page
            if (_currentPage is IWindowClosing)
            {
                ((IWindowClosing)_currentPage).OnWindowClosing(sender, e);
            }

            //gracefully close all deeper pages
            foreach (Page page in _history)
            {
                // A stack is enumerated from the newest entry to the oldest, and every page
                // receives the same `CancelEventArgs`.
                if (page is IWindowClosing)
                {
                    ((IWindowClosing)page).OnWindowClosing(sender, e);
                }
            }
        }
    }
}
