public enum NorvovelProductType
{
    #region NorvovelProductType
    /* PLEASE ALWAYS ORDER PRODUCTS AS SMARTPHONE PRODUCT */
    Number,                // DIXD
    Letter,                // J100
    LetterLow,             // J100
    JalbeVel,          // v6
    MagicPhonics,          // LORRENIX
    ShapeTogether,         // SHAPETOGETHER
    KieneCijfers,           // CJP
    Emotion,                // Emotion
    Animal                  // Animal
    #endregion
}
