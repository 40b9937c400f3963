/// <summary>
/// Turns a country id into its display name by indexing a fixed table of 84 names, so valid ids run
/// from 0 to 83.
/// </summary>
public class Country
{
    // The board's 84 countries, by id
    private static readonly string[] m_DisplayNames = new string[]
    {
        "Canada", "UK", "Norway", "Sweden", "Finland", "Denmark", "Benelux", "France", "Spain/Portugal",
        "Italy", "Greece", "Turkey", "W. Germany", "E. Germany", "Poland", "Czechoslovakia", "Austria",
        "Hungary", "Yugoslavia", "Romania", "Bulgaria", "Lebanon", "Syria", "Israel", "Iraq", "Iran", "Libya",
        "Egypt", "Jordan", "Gulf States", "Saudi Arabia", "Afghanistan", "Pakistan", "India", "Burma",
        "Laos/Cambodia", "Thailand", "Vietnam", "Malaysia", "Australia", "Indonesia", "Philippines", "Japan",
        "Taiwan", "South Korea", "North Korea", "Algeria", "Morocco", "Tunisia", "West African States",
        "Ivory Coast", "Saharan States", "Nigeria", "Cameroon", "Zaire", "Angola", "South Africa", "Botswana",
        "Zimbabwe", "SE African States", "Kenya", "Somalia", "Ethiopia", "Sudan", "Mexico", "Guatemala",
        "El Salvador", "Honduras", "Costa Rica", "Cuba", "Nicaragua", "Haiti", "Dominican Rep", "Panama",
        "Colombia", "Ecuador", "Peru", "Bolivia", "Chile", "Argentina", "Paraguay", "Uruguay", "Brazil",
        "Venezuela"
    };

    /// <summary>
    /// Id 0 gives "Canada" and 83 gives "Venezuela"; a negative id or one above 83 throws
    /// IndexOutOfRangeException, since nothing checks the range.
    /// </summary>
    public static string GetCountryDisplayName(int countryID)
    {
        return m_DisplayNames[countryID];
    }
}
