/*
 * Data holder for one consent checkbox and its HTML parts; IsChecked is nullable, so an unset
 * choice is kept apart from false.
 */
namespace Model.Consent
{
    public class ConsentCheckboxInfo
    {
        public string Id { get; set; }
        public string HeaderHtml { get; set; }
        public bool IsRequired { get; set; }
        public bool? IsChecked { get; set; }
        public string Title { get; set; }
        public string ContentHtml { get; set; }
        public ConsentStepState StepState { get; set; }
        public string FooterHtml { get; set; }
        public int StepIndex { get; set; }
    }
}
