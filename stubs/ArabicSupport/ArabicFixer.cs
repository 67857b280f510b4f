// Stand-in for ArabicSupport, the library that readies Arabic text for a left-to-right renderer.
// Plain stand-in (real letter joining would outgrow its one caller): it puts the text in the order a
// left-to-right renderer needs: the text reversed, with runs of digits and Latin letters kept in
// their order, and digits written as Hindu numerals when asked.
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (useHinduNumbers)
            {
                var hindu = new StringBuilder(str);
                for (int i = 0; i < hindu.Length; i++)
                {
                    if (hindu[i] >= '0' && hindu[i] <= '9')
                        hindu[i] = (char)('\u0660' + (hindu[i] - '0'));
                }
                str = hindu.ToString();
            }


            // reverse the whole text, then turn each left-to-right run back
            var result = new StringBuilder(str.Length);
            int index = str.Length - 1;
            while (index >= 0)
            {
                if (IsLeftToRight(str[index]))
                {
                    int end = index;
                    while (index >= 0 && (IsLeftToRight(str[index]) || (str[index] == '.' || str[index] == ',') && index > 0 && IsLeftToRight(str[index - 1])))
                        index--;
                    result.Append(str, index + 1, end - index);
                }
                else
                {
                    result.Append(str[index]);
                    index--;
                }
            }
            return result.ToString();
        }

        static bool IsLeftToRight(char c)
        {
            return char.IsDigit(c) || c < '\u0600' && char.IsLetter(c);
        }
    }
}
