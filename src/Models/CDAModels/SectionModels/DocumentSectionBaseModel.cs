/*
 * Base of every document section, with coded type, title and rendered narrative text.
 */
namespace CDA.Viewer.Models.CDAModels.SectionModels
{
    public abstract class DocumentSectionBaseModel
    {
        string _text;
        string _codedType;
        string _title;

        /// <summary>
        /// Every subclass passes its arguments in this order: type, title, text. Each value stays
        /// replaceable later through its property.
        /// </summary>
        public DocumentSectionBaseModel(string type, string title, string renderedText)
        {
            _codedType = type;
            _title = title;
            _text = renderedText;
        }
        public string Title { get => _title; set => _title = value; }
        public string CodedType { get => _codedType; set => _codedType = value; }
        public string Text { get => _text; set => _text = value; }

    }
}
