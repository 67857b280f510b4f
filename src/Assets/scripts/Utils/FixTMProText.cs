using ArabicSupport;

public static class FixTMProText
{
    // a price text in the order a right-to-left language needs, in Hindu numerals when chosen
    public static string Fix(string text)
    {
        return ArabicFixer.Fix(text, false, HinduNumeralsButton.hinduNumerals);
    }
}
