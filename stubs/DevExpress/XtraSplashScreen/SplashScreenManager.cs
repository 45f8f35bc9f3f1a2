// Stand-in for DevExpress WinForms' DevExpress.XtraSplashScreen.SplashScreenManager (commercial, not served): a plain
// record of the wait form's state. Nothing opens a window and nothing blocks; the last description is kept in
// WaitFormDescription so that a run or a test can read it back.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Keeps the state of a wait form (shown or not, its description) without showing anything.</summary>
    public class SplashScreenManager
    {
        /// <summary>The manager whose form ShowForm showed; null until then and after CloseForm.</summary>
        public static SplashScreenManager Default { get; private set; }

        /// <summary>Whether the wait form counts as shown.</summary>
        public bool IsSplashFormVisible { get; private set; }

        /// <summary>The last text given to SetWaitFormDescription (read-back for runs and tests).</summary>
        public string WaitFormDescription { get; private set; }

        /// <summary>"Shows" a wait form (of the given type) as the Default manager's; a second call while one is shown keeps
        /// it, or throws as DevExpress does when throwExceptionIfAlreadyOpened is true.</summary>
        public static void ShowForm(Form parentForm, Type type, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (Default != null && Default.IsSplashFormVisible)
            {
                if (throwExceptionIfAlreadyOpened)
                    throw new InvalidOperationException("Splash Form has already been displayed");
                return;
            }
            // parentForm, type and the fade flags are ignored here; DevExpress creates and shows a
            // form of the given type.
            if (Default == null) Default = new SplashScreenManager();
            Default.IsSplashFormVisible = true;
        }

        /// <summary>Closes the form that ShowForm showed; Default is null afterwards.</summary>
        public static void CloseForm()
        {
            if (Default != null) Default.IsSplashFormVisible = false;
            Default = null;
        }

        public void ShowWaitForm()
        {
            IsSplashFormVisible = true;
        }

        public void CloseWaitForm()
        {
            IsSplashFormVisible = false;
        }

        public void SetWaitFormDescription(string description)
        {
            WaitFormDescription = description;
        }
    }
}
