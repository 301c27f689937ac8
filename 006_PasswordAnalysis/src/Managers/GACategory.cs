namespace PasswordAnalysis.Managers
{
    /// <summary>
    /// 事件类别（Category）：事件类别按照功能模块分配，也就是按照用户的界面进行的。
    /// </summary>
    public enum GACategory
    {
        /// <summary>
        /// Explicit numbers fix each category's value. Keep them when adding or reordering members.
        /// </summary>
        CrashRate = 0,  //软件崩溃率
        PC = 1,     //PC端
        Device = 2, //设备端
        DeviceScan = 3,     //设备端扫描
        PreviousFiles = 4,  //扫描以前的数据文件
        BuyNow = 5, //立即购买
        Main = 6,   //主页
        PassImportDevice = 7, //导入信息到设备
        PassImportDeviceUse = 8,        // 导入设备使用情况
        DiscountPopup =9,//折扣弹窗
    }
}
