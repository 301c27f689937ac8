namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 事件动作（Action）：为事件动作的名称。
    /// </summary>
    public enum GAction
    {
        /// <summary>
        /// Values run 0 to 57 without gaps. Give new actions the next number instead of
        /// renumbering.
        /// </summary>
        Start = 0,  //启动次数

        Close = 1,  //关闭次数

        SysOS = 2,  //Windows/MAC占比

        iTunes = 3, //用户未安装iTunes点击扫描   用户安装iTunes点击扫描次数

        iTunesDownloadStart = 4, //未安装iTunes软件弹出推荐下载

        iTunesDSuccess = 5, //iTunes下载成功次数

        iTunesInstallSuccess = 6, //iTunes安装成功次数

        SysLanguage = 7,//当前使用系统语言

        SystemVersion = 8,  //手机IOS系统版本

        Type = 9,//手机类型inPad/iPhone

        Model = 10, //手机名称

        Info = 11,  //获取到手机信息流程

        ConnectStatus = 12,//手机链接状态

        DeviceBackupPasswordIF = 13,//手机开启备份密码

        ScreenTimePassword = 14,//屏幕使用时间是否已开启

        AppleIDAmount = 15,//Apple帐号数量

        iOSKeyChainAmount = 16,//iOS钥匙串密码数量

        WifiPasswordAmount = 17,//Wi-Fi密码数量

        EmailAmount = 18,//电子邮件账户数量

        CreditCardsAmount = 19,//信用卡数量

        ConnectSuccess = 20,//对比连接手机的数

        StartScanDevice = 21,//手机设备开始扫描

        DevcieBackupPasswordStartCheck = 22,//手机设备备份密码开始检测
        DevcieBackupPasswordCheckOK = 23,//手机设备备份密码检测完成

        StartScanDeviceFinish = 24,//手机设备完成扫描

        StartScanDeviceFinishSzieTime = 25,//手机设备完成扫描所用时间

        StartScanDeviceLead = 26,//手机设备扫描结果引导信息

        ClickExportButton = 27,//点击导出按钮--设备

        SelectExportFormat = 28,//选择导出格式次数--设备

        ExportFinish = 29,//导出密码--设备

        ViewPreviousFiles = 30,//查看设备以前的密码表

        PreviousFilesAmount = 31,//设备以前的密码表数量

        StartScanPreviousFiles = 32,//扫描以前的密码表开始

        ScanPreviousFilesFinish = 33,//扫描以前的密码表密码导出次数

        /// <summary>
        /// Members 34 to 36 are the previous-files counterparts of 27 to 29, as the trailing
        /// comments mark.
        /// </summary>
        ClickExportButton1 = 34,//点击导出按钮--以前

        SelectExportFormat1 = 35,//选择导出格式次数--以前

        ExportFinish1 = 36,//导出密码--以前

        BuyNowFrom = 37,//立即购买来自哪里

        DevicePassword = 38, //点击备份密码设备上操作确认 

        History = 39,//查看历史数据

        Password2Device = 40,//导入密码到设备

        PassSource = 41,//密码导入源次数

        Tutorials = 42, //教程

        ImportPass = 43, //导入密码

        ShowPass = 44, //查看解密后的密码次数

        ExportDevice = 45,//PC导入密码成功

        /// <summary>
        /// ExportFinsh (47) and ExportFinish (29) are separate members. The spelling is part of the
        /// name.
        /// </summary>
        ExportStart = 46, //导出开始时间

        ExportFinsh = 47, //导出完成的时间

        ExportFail = 48,//导出失败

        ViewTutorialsPhoto = 49,//查看教程图片

        ViewDetailedTutorial = 50,//查看详细教程

        DiscountStatus = 51, //折扣标题展示

        DiscountShop_Close = 52, //关闭

        DiscountShop_Icon = 53,//点击折扣icon	

        BuyNow_DiscountPopup = 54,//点击立即购买按钮数量

        Copy_DiscountPopup = 55,//复制优惠券代码数量	

        CloseApp_DiscountPopup = 56,//点击“×”按钮关闭软件次数	

        RegistrationSuc_DiscountPopup = 57,//注册成功数量

        DiscountClick_WelcomePage = 58,

        DiscountClick_LastPage = 59,
    }
}
