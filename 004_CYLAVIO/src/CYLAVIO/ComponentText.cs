/*
 * Plain holder for one text item: an ID plus its wording in up to eight languages, filled
 * positionally by one of two constructors and then freely settable.
 */
namespace CYLAVIO
{
    public class ComponentText
    {
        /// <summary>
        /// Only the ID, English and Spanish are set here; every other language property stays null,
        /// so readers must handle null.
        /// </summary>
        public ComponentText(string ID, string EnglishText, string SpanishText)
        {
            this.ID = ID;
            this.EnglishText = EnglishText;
            this.SpanishText = SpanishText;
        }
        /// <summary>
        /// Arguments are positional in the order ID, English, Spanish, Greek, Polish, Portuguese,
        /// Czech, Turkish, French, which differs from the declaration order below, so callers must
        /// follow this parameter list.
        /// </summary>
        public ComponentText(string ID, string EnglishText, string SpanishText, string GreekText, string PolishText, string portugeseText,
            string czechText, string turkText, string frenchText)
        {
            this.ID = ID;
            this.EnglishText = EnglishText;
            this.PolishText = PolishText;
            this.SpanishText = SpanishText;
            this.GreekText = GreekText;
            this.PortugeseText = portugeseText;
            this.CzechText = czechText;
            this.TurkishText = turkText;
            this.FrenchText = frenchText;
        }
        public string ID { get; set; }
        public string EnglishText { get; set; }
        public string PolishText { get; set; }
        public string SpanishText { get; set; }
        public string GreekText { get; set; }
        public string PortugeseText { get; set; }
        public string CzechText { get; set; }
        public string TurkishText { get; set; }
        public string FrenchText { get; set; }
    }
}
