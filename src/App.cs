using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;

namespace U.S.EmbassyPEData
{
    public partial class App : Application
    {
        /// <summary>
        /// 提供對電話應用程式之根框架的容易存取。
        /// </summary>
        /// <returns>電話應用程式的根框架。</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }


        /// <summary>
        /// Guards against InitializePhoneApplication running more than once.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        /// <summary>
        /// 建構函式可提供應用程式的主要初始化。
        /// </summary>
        public App()
        {
            // 全域處理未處理異常狀況。
            UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(Application_UnhandledException);

            // 標準的 Silverlight 初始化
            InitializeComponent();

            // 電話特定的初始化
            InitializePhoneApplication();

            // Gives every page navigated to the system tray's progress indicator.
            GlobalIndicator.Instance.Initialize(RootFrame);

            // 針對分析顯示目前圖表檢視資料庫。
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 顯示目前的框架速率計數器。
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // 將應用程式設定為即使電話在閒置狀態也會保持作用。注意: 只在偵錯中使用。
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

        }

        // 當程式應用程式啟動時 (例如，由 [開始] 功能表啟動) 應執行的程式碼
        // 這種程式碼在每次重複使用應用程式時不會執行。
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 當程式應用程式正在使用現用鎖定秒數時 (例如，您按 [回上一頁]) 執行
        // 這種程式碼在每次回復應用程式時不會執行。
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 當程式應用程式被切換至背景 (例如，使用者按下 [開始]) 時執行
        // 這種程式碼不會在程式應用程式即將關閉時執行。
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 當程式應用程式即將關閉 (例如，當使用者按 [回上一頁]) 時執行的程式碼
        // 當程式應用程式已啟用時，不會執行這種程式碼。
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // 巡覽失敗時執行的程式碼
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Breaks into the debugger only when one is attached; otherwise a failed navigation is
            // ignored.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 巡覽已失敗; 中斷到偵錯工具
                System.Diagnostics.Debugger.Break();
            }
        }

        // 發生未處理的例外狀況時執行的程式碼
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // The exception is not marked handled here, so outside the debugger it still ends the
            // app.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 發生未處理的異常狀況; 中斷到偵錯程式
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone application initialization

        // Do not add any additional code to this method
        /// <summary>
        /// 初始化電話應用程式。
        /// </summary>
        private void InitializePhoneApplication()
        {
            // A second call returns early, so the frame and its handlers are created only once.
            if (phoneApplicationInitialized)
                return;

            // 建立框架但先不要設定為 RootVisual; 這可以讓啟動畫面會保持作用直到
            // 應用程式準備好成為用來轉譯。 
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is assigned only after the first navigation completes, so the splash
            // screen stays up until the first page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 處理巡覽失敗
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 初始化完成
            phoneApplicationInitialized = true;
        }

        // 除非正在繪製啟動畫面，不要將任何其他的程式碼
        // 在這個方法中新增
        /// <summary>
        /// 略過資料傳輸的啟動畫面。
        /// </summary>
        /// <param name="sender">起始該巡覽的物件。</param>
        /// <param name="e">有關巡覽要求之資訊的事件資料。</param>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 設定 RootVisual 使其允許應用程式轉譯。
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 移除這個處理常式因為就不需要它了
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
