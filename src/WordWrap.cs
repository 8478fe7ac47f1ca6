using UnityEngine;

/// <summary>
/// Wraps TextMesh text once at start by character count, splitting only at spaces.
/// </summary>
public class WordWrap : MonoBehaviour
{
    public int lineLength; // in chars

    // Use this for initialization
    void Start()
    {
        TextMesh myText = GetComponent<TextMesh>();

        // Format the text
        myText.text = ResolveTextSize(myText.text, lineLength);
    }

    /// <summary>
    /// A word longer than lineLength is kept whole on its own line rather than split.
    /// </summary>
    string ResolveTextSize(string input, int lineLength)
    {
        // Split the entire string into its individual words.
        string[] words = input.Split(' ');

        // Prepare the output and a variable to buffer the
        // current line of text.
        string output = string.Empty;
        string line = string.Empty;

        // Iterate over every word we've found.
        foreach (string word in words)
        {
            // If the length of the current line plus the length of the
            // next word is longer than allowed, move to the next line.
            if (string.Concat(line, " ", word).Length > lineLength)
            {
                output = string.Concat(output, line, "\n");
                line = word;
            }
            else
            {
                line = string.Concat(line, " ", word);
            }
        }

        // Since the above only checks how long the current line will be
        // after adding a word, we need to append whatever remaining 
        // words and characters are still in the buffer.
        output += line;

        // To avoid one empty line at the start of the string, remove
        // the first character, which will always be a space or a \n.
        return output.Substring(1, output.Length - 1);

    }

}
