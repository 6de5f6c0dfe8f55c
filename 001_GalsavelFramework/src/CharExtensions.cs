namespace Galsavel.Framework
{
    public static class CharExtensions
    {
        /// <summary>
        /// For a key typed into a text box holding a number: true when the key may pass, i.e. it is
        /// a control key or the text with the key replacing the selection is still a number (digits,
        /// with one decimal point when allowDecimal and a leading minus when allowNegative).
        /// </summary>
        public static bool IsNumberOnlyKeyPress(this char keyChar, string text, int selectionStart, bool allowDecimal, bool allowNegative, int selectionLength)
        {
            if (char.IsControl(keyChar))
                return true;

            text = text ?? "";
            string result = text.Substring(0, selectionStart) + keyChar + text.Substring(selectionStart + selectionLength);
            bool point = false;

            for (int i = 0; i < result.Length; i++)
            {
                char c = result[i];

                if (char.IsDigit(c))
                    continue;
                if (c == '-' && allowNegative && i == 0)
                    continue;
                if (c == '.' && allowDecimal && !point)
                {
                    point = true;
                    continue;
                }

                return false;
            }

            return true;
        }
    }
}
