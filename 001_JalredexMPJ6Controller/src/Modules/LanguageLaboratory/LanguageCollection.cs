using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{
    public class LanguageCollection : ObservableCollection<Language>
    {
    }
}
