/*
 * Plain settings objects: StyleResource holds one EmbeddedPurchase and one Commons. None of these
 * types carry JsonProperty attributes, so a Json.NET reader binds keys to the property names as
 * written, including the snake_case product_name. EmbeddedPurchase is almost entirely string
 * settings, plus four integer sizes, split into groups by blank lines.
 */
namespace IxdeNia.Models
{   
    /// <summary>
    /// Both properties start null until they are assigned, so code reading them must handle a
    /// missing section.
    /// </summary>
    public class StyleResource
    {
        /// <summary>
        /// The name is plural, but the property holds a single EmbeddedPurchase rather than a
        /// collection.
        /// </summary>
        public EmbeddedPurchase EmbeddedPurchases { get; set; }
        public Commons Common { get; set;}
    }
    public class Commons
    {
        /// <summary>
        /// The lower-case snake_case name matches a product_name key without any attribute mapping.
        /// </summary>
        public string product_name { get; set; }
    }
    public class EmbeddedPurchase
    {

        /// <summary>
        /// This is typed as string rather than an enum, so any text is accepted and nothing here
        /// checks it.
        /// </summary>
        public string ComboCheckedStye { get; set; }
        /// <summary>
        /// This is a string, not a bool, so a yes/no setting arrives as text and must be compared
        /// or parsed by whatever reads it.
        /// </summary>
        public string IsAcceptTerms { get; set; }
        
        /// <summary>
        /// These four radius and height values are the only integers in the class, and they default
        /// to 0 when absent. Every other setting is a string.
        /// </summary>
        public int WinCornerRadius { get; set;}
        public int TextboBoxCornerRadius { get; set;}
        public int ButtonCornerRadius { get; set; }
        public int WinTopHeight { get; set;}
        public string Accentcolor { get; set;}
        public string AccentBackcolor { get; set;}
        public string AccentcolorTwo { get; set; }
        public string ErrorPrompt { get; set; }
        public string SuccesPrompt { get; set; }
        public string OneLevelText { get; set;}
        public string TwoLevelText { get;set;}
        public string PromptAndIocn { get; set;}


        /// <summary>
        /// None of the string settings has an initializer, so each one is null when its key is
        /// absent.
        /// </summary>
        public string BackgroundGreyVital { get; set;}
        public string BackgroundGrey { get; set;}


        public string WinTilteColor { get; set; }
        public string WinBorderBrush { get; set; }
        public string WinBackGround { get; set; }
        public string CloseBtnColor { get; set; }
        public string CloseBtnFouscColor { get; set;}
        public string CloseBtnDisableColor { get; set; }


        /// <summary>
        /// The Checked variants here pair with the plain ones. Supplying one side of a pair does
        /// not fill the other.
        /// </summary>
        public string ComboBorderColor { get; set;}
        public string ComboBorderCheckedColor { get; set; }
        /// <summary>
        /// Start/End names come in twos, and each half is set independently. Supplying only a Start
        /// value leaves its End null.
        /// </summary>
        public string ComboContentBackColorStart { get; set;}
        public string ComboContentBackColorEnd { get; set;}
        public string ComboContentBackCheckedColorStart { get; set;}
        public string ComboContentBackCheckedColorEnd { get; set;}
        public string ComboRecommendLabelMinRadiuColor { get; set;} 
        public string ComboRecommendLabelMinRadiuIsCheckedColor { get; set;}
        public string ComboCheckBoxBackColor { get; set; }
        public string ComboMaxRircleStartColor { get; set;}
        public string ComboMaxRircleEndColor { get; set;}
        public string ComboMaxRircleStartCheckedColor { get; set;}
        public string ComboMaxRircleEndCheckedColor { get; set;}
        public string ComboMinRircleColor { get; set;}
        public string ComboMinRircleCheckedColor { get; set;}
        public string ComboProjectionColor { get; set;}
        public string ComboCheckedIocColor { get; set;}
        public string ComboCheckedIocColorTwo { get; set;}
        public string ComboCheckedIocBackColor { get; set;}
        public string ComboCheckedIocBackColorTwo { get; set;}
        public string ComboRecommendLabelBackColor { get; set;}
        public string ComboRecommendLabelTitleColor { get; set;}
        public string ComboRecommendTextColor { get; set; }
        public string ComboRecommendTextCheckedColor { get; set;}
        public string ComboNewPriceTextColor { get; set;}
        public string ComboNewPriceTextCheckedColor { get; set; }
        public string ComboFollowMonthTextColor { get; set;}
        public string ComboFollowMonthTextCheckedColor { get; set;}
        public string ComboDetailBackColor { get; set; }
        public string ComboDetailBackCheckedColor { get; set; }
        public string ComboLeftRightBtnBackColor { get; set; }
        public string ComboLeftRightIocColor { get; set; }
        public string ComboLeftRightMaskColor { get; set; }
        public string ComboDetailPageColor { get; set; }
        public string ComboDetailPageCheckedColor { get; set; }

        /// <summary>
        /// The text box and button settings follow the same null-when-absent rule as every string
        /// above.
        /// </summary>
        public string TextBoxBackColor { get; set; }
        public string TextBoxBorderColor { get; set; }
        public string TextBoxTextColor { get; set; }
        public string TextBoxFouseColor { get; set; }
        public string TextBoxErrorColor { get; set; }
        public string BtnVerifyCodeColor { get; set; }
        public string SubmitBtnTextColor { get; set; }
        public string SubmitBtnBackStartColor { get; set; }
        public string SubmitBtnBackEndColor { get; set; }
        public string SubmitBtnFouseColor { get; set; }
        public string SubmitBtnIocColor { get; set; }

        public string WinLinkColor { get; set; }
        public string WinbottomAidedTextColor { get; set; }


        public string ToastErrorIocBackColor { get; set; }


        /// <summary>
        /// Left and right button settings are separate properties. Setting one side leaves the
        /// other side null.
        /// </summary>
        public string MassageTextLeftBtnTextColor { get; set; }
        public string MassageTextRightBtnTextColor { get; set; }
        public string MassageTextLeftBtnColorStart { get; set; }
        public string MassageTextLeftBtnColorEnd { get; set; }
        public string MassageTextRightBtnColorStart { get; set; }
        public string MassageTextRightBtnColorEnd { get; set; }
        public string MassageTextLeftBtnFouseColor { get; set; }
        public string MassageTextRightBtnFouseColor { get; set; }
        public string MassageBackIsOutBuyIocnColor { get; set; }

        /// <summary>
        /// The PayCombo group follows the same Start/End and null-when-absent rules.
        /// </summary>
        public string PayComboDataBackColor { get; set; }
        public string PayComboReturnIocColor { get; set; }
        public string PayComboReturnIocFouseColor { get; set; }
        public string PayComboWinMaskColor { get; set; }
        public string PayComboQRcodeIocColor { get; set; }
        public string PayComboQRcodeMaskColor { get; set; }
        public string PayComboQRcodeMaskIocBackColor { get; set; }
        public string PayComboQRcodeMaskIocColor { get; set; }

        /// <summary>
        /// The Activation settings come in pairs, one property for each state, and each is read
        /// independently.
        /// </summary>
        public string ActivationLoadingIocColor { get; set; }
        public string ActivationLoadingTextColor { get; set; }
        public string ActivationSuccesIocColor { get; set; }
        public string ActivationSuccesTextColor { get; set; }
        public string ActivationFailedIocColor { get; set; }
        public string ActivationFailedTextColor { get; set; }

        public string ActivationCopySuccesIocColor { get; set; }
        public string ActivationCopySucMesBackColor { get; set; }
        public string ActivationCopySucMessBorderInnyColor { get; set; }
        public string ActivationCopyTextColor { get; set; }
        public string ActivationOrderBorderColor { get; set; }
        public string ActivationOrderBackColor { get; set; }
        public string ActivationRegisterEmailTextColor { get; set; }
        public string ActivationRegisterCodeTextColor { get; set; }
    }
}
