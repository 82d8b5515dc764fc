using System.Text;

/// <summary>
/// Masks illegal words in text (Latin letters compared without case).
/// </summary>
public static class IllegalWordDetection
{
    private static string[] m_words = new string[0];

    /// <summary>
    /// Keeps the words longest first, so the longest match is masked whole.
    /// </summary>
    public static void Init(string[] words)
    {
        m_words = (string[])words.Clone();
        System.Array.Sort(m_words, (a, b) => b.Length.CompareTo(a.Length));
    }

    /// <summary>
    /// Returns text with each illegal word replaced by mask repeated over its length,
    /// e.g. ("aShitb", "*") gives "a****b".
    /// </summary>
    public static string Filter(string text, string mask)
    {
        StringBuilder sb = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            int len = matchAt(text, i);
            if (len > 0)
            {
                for (int k = 0; k < len; k++)
                {
                    sb.Append(mask);
                }
                i += len;
            }
            else
            {
                sb.Append(text[i]);
                i++;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Length of the longest illegal word starting at index, or 0.
    /// </summary>
    private static int matchAt(string text, int index)
    {
        for (int w = 0; w < m_words.Length; w++)
        {
            string word = m_words[w];
            if (index + word.Length <= text.Length
                && string.Compare(text, index, word, 0, word.Length, System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return word.Length;
            }
        }
        return 0;
    }
}
