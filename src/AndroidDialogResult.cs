/// <summary>
/// Reports the result of a dialog in the Android Dialogs API. Unless
/// 'reportUserChoice' set false, the user choice will be reported using the
/// AndroidDialogResult enum reported to the delegate configured to handle
/// control back to the primary application. This callback simply consolidates
/// all buttons in the same enum, so the client application has fewer
/// code paths to account for.
/// </summary>
public enum AndroidDialogResult
{
    /// <summary>
    /// The explicit values fix each result's integer code, so reordering or inserting members does
    /// not change what a stored or compared code means; YES, as zero, is also the value of an
    /// unassigned field.
    /// </summary>
    YES =0,
    NO=1,
    RATED=2,
    REMIND=3,
    DECLINED=4,
    CLOSED=5,
};
