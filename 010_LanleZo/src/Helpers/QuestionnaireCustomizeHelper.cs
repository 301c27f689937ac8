/*
 * Holds the questionnaire dialogs' customisable look and text as static state and pushes values
 * into the application resources. Each colour, brush and title setter replaces one fixed resource
 * key through QuestionnaireResourceHelper.ResetResource, so anything that resolves that key
 * afterwards sees the new value. The font and the corner radii are kept in static properties
 * instead, which windows must read themselves. QuestionnaireResourceHelper.UpdateAllDialogStyle
 * calls the style setters with values from TSConfig.json, and InitializeGetTopicsOrTitle calls the
 * title setters and fills the topic lists from DefaultTopics.json.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using LanleZo.Helpers.Context;
using System.Windows;
using System.Windows.Media;
using LanleZo.Model;

namespace LanleZo.Helpers
{
    /// <summary>
    /// Every member is static, so nothing here raises PropertyChanged; a changed value is seen only
    /// by code that reads it again.
    /// </summary>
    public class QuestionnaireCustomizeHelper : ContextBase
    {

        #region 外部字体
        /// <summary>
        /// The default font applies only to windows passed to SetWinFontFamily; SetFontFamily is
        /// the public way to replace it.
        /// </summary>
        internal static FontFamily WinFontFamily { get; private set; } = new FontFamily("Microsoft YaHei UI");
        /// <summary>
        ///  外部字体
        /// </summary>
        /// <param name="family"></param>
        public static void SetFontFamily(FontFamily family)
        {
            // Null is accepted, and SetWinFontFamily then leaves each window's own font unchanged.
            WinFontFamily = family;
        }
        /// <summary>
        /// 调整窗口的全局字体样式
        /// </summary>
        /// <param name="win"></param>
        internal static void SetWinFontFamily(Window win)
        {
            // Setting FontFamily on the window lets child elements inherit it through WPF property
            // inheritance, unless they set their own.
            if (WinFontFamily != null) { win.FontFamily = WinFontFamily; }
        }
        #endregion

        #region 窗口 内部颜色配置字段属性

        /// <summary>
        /// 调整窗口的文本样式
        /// </summary>
        /// <param name="color"></param>
        internal static void SetWinColor(string color)
        {
            // Colour setters up to SetUnImgButFocusColor take the raw config string and convert it
            // with GetStrColor. The accepted colour format is decided there.
            QuestionnaireResourceHelper.ResetResource("LanleZo_Accentcolor", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的提示样式
        /// </summary>
        /// <param name="color"></param>
        internal static void SetErrorPrompt(string color)
        {
            // Same GetStrColor conversion as SetWinColor; only the resource key differs.
            QuestionnaireResourceHelper.ResetResource("LanleZo_ErrorPrompt", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口OneLevelText的文本样式
        /// </summary>
        /// <param name="color"></param>
        internal static void SetOneLevelText(string color)
        {
            // Writes the colour for the LanleZo_OneLevelText key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_OneLevelText", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的TwoLevelText文本样式
        /// </summary>
        /// <param name="color"></param>
        internal static void SetTwoLevelText(string color)
        {
            // Writes the colour for the LanleZo_TwoLevelText key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_TwoLevelText", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的提示和图标样式
        /// </summary>
        /// <param name="color"></param>
        internal static void SetPromptAndIcon(string color)
        {
            // The key keeps the spelling LanleZo_PromptAndIocn, and a lookup must use exactly that
            // spelling to see this value.
            QuestionnaireResourceHelper.ResetResource("LanleZo_PromptAndIocn", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的背景框文本样式1
        /// </summary>
        /// <param name="color"></param>
        internal static void SetBackgroundGreyVital(string color)
        {
            // Writes the colour for the LanleZo_BackgroundGreyVital key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_BackgroundGreyVital", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的背景框的样式2
        /// </summary>
        /// <param name="color"></param>
        internal static void SetBackgroundGrey(string color)
        {

            // Writes the colour for the LanleZo_BackgroundGrey key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_BackgroundGrey", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的超链按钮的样式1
        /// </summary>
        /// <param name="color"></param>
        internal static void SetUnImgButColor(string color)
        {

            // The key name does not follow the method name: UnImgBut maps to
            // LanleZo_UnloadLinkToButColor.
            QuestionnaireResourceHelper.ResetResource("LanleZo_UnloadLinkToButColor", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的超链按钮的样式2
        /// </summary>
        /// <param name="color"></param>
        internal static void SetUnImgButFocusColor(string color)
        {

            // Focus keys throughout this class use the spelling "Fousc", as in
            // LanleZo_UnloadLinkToButFouscColor.
            QuestionnaireResourceHelper.ResetResource("LanleZo_UnloadLinkToButFouscColor", QuestionnaireBaseHelper.GetStrColor(color));
        }
        /// <summary>
        /// 调整窗口的边框样式
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetWinBorderBrush(Brush brush)
        {
            // From here on, setters take a ready Brush instead of a string; UpdateAllDialogStyle
            // converts the config text with GetColorBrush before calling them.
            QuestionnaireResourceHelper.ResetResource("LanleZo_WinBorderBrush", brush);
        }
        /// <summary>
        /// 调整窗口的背景样式
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetWinBackground(Brush brush)
        {
            // Stores the brush under LanleZo_WinBackGround, with a capital G in the key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_WinBackGround", brush);
        }
        /// <summary>
        /// 调整窗口的边框的弧度
        /// </summary>
        internal static CornerRadius WinCornerRadius { get; private set; } = new CornerRadius(10);
        /// <summary>
        /// 设置窗口的弧度
        /// </summary>
        /// <param name="num"></param>
        internal static void SetWinCornerRadius(CornerRadius num)
        {

            // The radius is kept as a property, not a resource, so a window gets the new value
            // only if it reads WinCornerRadius after this call. The default is 10 on every corner,
            // and UpdateAllDialogStyle calls this only for config values of 1 or more.
            WinCornerRadius = num;
        }

        /// <summary>
        /// 调整问卷调查窗口的右上角关闭的颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetCloseColor(Brush brush)
        {
            // The four bottom buttons and the close button each have a normal key and a separate
            // focus key, so setting one leaves the other at its current value.
            QuestionnaireResourceHelper.ResetResource("LanleZo_CloseColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第一个按钮颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetNeverAskAgainColor(Brush brush)
        {
            // Writes the brush for the LanleZo_NeverAskAgainColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_NeverAskAgainColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第二个按钮颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetRateNowColor(Brush brush)
        {
            // Writes the brush for the LanleZo_RateNowColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_RateNowColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第三个按钮颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetContinueColor(Brush brush)
        {
            // Writes the brush for the LanleZo_ContinueColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_ContinueColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第四个按钮颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetCancelColor(Brush brush)
        {
            // The cancel button's keys are spelled "Cannel", here LanleZo_CannelColor.
            QuestionnaireResourceHelper.ResetResource("LanleZo_CannelColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口的右上角关闭的颜色(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetCloseFocusColor(Brush brush)
        {
            // Focus colour for the close button, kept apart from LanleZo_CloseColor.
            QuestionnaireResourceHelper.ResetResource("LanleZo_CloseFouscColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第一个按钮颜色(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetNeverAskAgainFocusColor(Brush brush)
        {
            // Writes the focus brush for the LanleZo_NeverAskAgainFouscColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_NeverAskAgainFouscColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第二个按钮颜色(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetRateNowFocusColor(Brush brush)
        {
            // Writes the focus brush for the LanleZo_RateNowFouscColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_RateNowFouscColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第三个按钮颜色(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetContinueFocusColor(Brush brush)
        {
            // Writes the focus brush for the LanleZo_ContinueFouscColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_ContinueFouscColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部的第四个按钮颜色(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetCancelFocusColor(Brush brush)
        {
            // Cancel focus key, spelled LanleZo_CannelFouscColor.
            QuestionnaireResourceHelper.ResetResource("LanleZo_CannelFouscColor", brush);
        }
        /// <summary>
        /// 调整问卷调查窗口底部按钮失去焦点颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetBtnDisableColor(Brush brush)
        {
            // One brush serves all bottom buttons in this state, under a single key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_BtnDisableColor", brush);
        }
        /// <summary>
        /// 问卷调查填二级页面的输入框样式
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetTextBoxColor(Brush brush)
        {
            // Writes the text box brush for the LanleZo_TextBoxColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_TextBoxColor", brush);
        }
        /// <summary>
        /// 问卷调查填二级页面的输入框样式(聚焦)
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetTextBoxFocusColor(Brush brush)
        {
            // Writes the focused text box brush for the LanleZo_TextBoxFouscColor key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_TextBoxFouscColor", brush);
        }
        #region
        /// <summary>
        /// 调整窗口的按钮的弧度
        /// </summary>
        internal static CornerRadius BtnCornerRadius { get; private set; } = new CornerRadius(5);
        /// <summary>
        ///  设置窗口的按钮的弧度
        /// </summary>
        /// <param name="num"></param>
        internal static void SetBtnCornerRadius(CornerRadius num)
        {

            // The button radius defaults to 5 on every corner; UpdateAllDialogStyle replaces it
            // only when the config gives 1 or more, so 0 keeps the default.
            BtnCornerRadius = num;
        }
        /// <summary>
        /// 调整窗口的输入框的弧度
        /// </summary>
        internal static CornerRadius TextBoxCornerRadius { get; private set; } = new CornerRadius(3);
        /// <summary>
        ///  设置窗口的输入框的弧度
        /// </summary>
        /// <param name="num"></param>
        internal static void SetTextBoxCornerRadius(CornerRadius num)
        {

            // The text box radius defaults to 3 on every corner, with the same rule of config
            // values of 1 or more.
            TextBoxCornerRadius = num;
        }

        #endregion
        /// <summary>
        ///设置提交成功的图标颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetSubmitSuccessIcon(Brush brush)
        {
            // Icon keys use the spelling "Iocn", as in LanleZo_SubmitSuccessIocn.
            QuestionnaireResourceHelper.ResetResource("LanleZo_SubmitSuccessIocn", brush);
        }
        /// <summary>
        ///设置提交失败的图标颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetSubmitFailIcon(Brush brush)
        {
            // Writes the brush for the LanleZo_SubmitFailIocn key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_SubmitFailIocn", brush);
        }
        /// <summary>
        /// 设置提交成功的背景颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetSubmitSuccessIconBackground(Brush brush)
        {
            // Background key for the success icon, LanleZo_SubmitSuccessIocnBack.
            QuestionnaireResourceHelper.ResetResource("LanleZo_SubmitSuccessIocnBack", brush);
        }
        /// <summary>
        /// 设置提交失败的背景颜色
        /// </summary>
        /// <param name="brush"></param>
        internal static void SetSubmitFailIconBackground(Brush brush)
        {
            // Writes the background brush for the LanleZo_SubmitFailIocnBack key.
            QuestionnaireResourceHelper.ResetResource("LanleZo_SubmitFailIocnBack", brush);
        }
        #endregion

        #region 文本内容
        /// <summary>
        /// 问卷调查的答案
        /// </summary>
        internal static string QuestionnaireAnswer { get; set; } = null;

        /// <summary>
        /// 赋值成员变量  供调用显示 ProProductName
        /// </summary>
        public static string ProProductName { get; set; } = null;
        /// <summary>
        /// These lists start empty rather than null.
        /// </summary>
        internal static List<Model.Topic> DefaultTopic { get; set; } = new List<Model.Topic>();
        internal static List<Model.Topic> Topics { get; set; } = new List<Model.Topic>();
        /// <summary>
        /// InitializeGetTopicsOrTitle replaces this whole list with the Questionnaires list read
        /// from DefaultTopics.json.
        /// </summary>
        internal static List<Model.Questionnaire> Questionnaires { get; set; } = new List<Model.Questionnaire>();
        /// <summary>
        /// Starts as an empty instance. InitializeGetTopicsOrTitle overwrites it with the entry for
        /// the current language, and it becomes null when no entry matches.
        /// </summary>
        internal static TitleOrNames NameOrTitle = new TitleOrNames();
        /// <summary>
        /// 显示具体的product名称
        /// </summary>
        internal static void SetProProductName()
        {
            // A null or empty name skips the write, so the Questionnaires_ProductName key keeps
            // whatever value it already had.
            if (!string.IsNullOrEmpty(ProProductName))
            {
                // The name is stored as a plain string resource.
                QuestionnaireResourceHelper.ResetResource("Questionnaires_ProductName", ProProductName);
            }
        }
        /// <summary>
        /// 设置感谢窗口的文本
        /// </summary>
        /// <param name="title"></param>
        internal static void SetTitleClose(string title)
        {
            // InitializeGetTopicsOrTitle calls this and the two setters below only for non-empty
            // titles.
            QuestionnaireResourceHelper.ResetResource("Questionnaires_TitleClose", title);
        }
        /// <summary>
        /// 设置询问窗口的文本
        /// </summary>
        /// <param name="title"></param>
        internal static void SetTitleOther(string title)
        {
            // Writes the title for the Questionnaires_TitleOther key.
            QuestionnaireResourceHelper.ResetResource("Questionnaires_TitleOther", title);
        }
        /// <summary>
        /// 设置生成文档页面的文本
        /// </summary>
        /// <param name="title"></param>
        internal static void SetTitleUnload(string title)
        {
            // Writes the title for the Questionnaires_TitleUnload key.
            QuestionnaireResourceHelper.ResetResource("Questionnaires_TitleUnload", title);
        }
        #endregion

        #region web接口
        /// <summary>
        /// 进程pid
        /// </summary>
        internal static int GetPid { get; set; }
        /// <summary>
        /// 问卷调查需要返回的渠道
        /// </summary>
        internal static string GetChannel { get; set; }
        /// <summary>
        /// 问卷调查需要返回的版本号
        /// </summary>
        internal static string GetVersion { get; set; } = "";
        /// <summary>
        /// Holds 0 until a value is assigned; the setter stores any int without checking it.
        /// </summary>
        private static int _unloadExit = 0;
        /// <summary>
        /// 点击生成文档引导页的退出代码方式1，2，3
        /// </summary> 
        public static int UnloadExit
        {
            get => _unloadExit;
            set
            {
                _unloadExit = value;
            }
        }
        /// <summary>
        /// 界面重试次数
        /// </summary>
        public static int RetryNumber { get; set; } = 0;
        /// <summary>
        /// 卸载程序的名称
        /// </summary>
        public static string UninstallAppName { get; set; } = "";
        #endregion
    }
}
