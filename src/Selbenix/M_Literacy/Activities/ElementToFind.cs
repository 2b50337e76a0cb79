/*
 * One item an activity asks for: a word, or a grapheme (with its phoneme) in a word, and whether it
 * was found.
 */
namespace Selbenix.M_Literacy.Activities
{
    public class ElementToFind
    {
        public Word word { get; set; }
        public string grapheme { get; set; }
        public string phonemeSound { get; set; }
        public bool found { get; set; }
    }
}
