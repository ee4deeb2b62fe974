// Stand-in for I2 Localization (not a rebuild): terms looked up in the current language in the
// game's translation table, Localization/Translations.csv beside the program (Term,English,...;
// cells hold no commas).
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;

        public static string CurrentLanguage { get; set; } = "English";

        public static bool HasLanguage(string language, bool allowDiscartingRegion = true, bool initialize = true)
        {
            Load();
            return languages.Contains(language);
        }

        // A term the table lacks, or leaves empty in the current language, reads as the term itself.
        public static string GetTranslation(string term)
        {
            Load();
            int column = languages.IndexOf(CurrentLanguage);
            string[] row;
            if (column < 0 || !terms.TryGetValue(term, out row) || column >= row.Length || row[column] == "")
                return term;
            return row[column];
        }

        static void Load()
        {
            if (terms != null) return;
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization", "Translations.csv"));
            languages = new List<string>(lines[0].Split(','));
            terms = new Dictionary<string, string[]>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                if (cells[0] != "") terms[cells[0]] = cells;
            }
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.GetTranslation(term); }
    }
}
