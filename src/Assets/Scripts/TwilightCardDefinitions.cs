/// <summary>
/// Turns a card number into the card's name using a fixed table of 110 names kept in card-number
/// order. The escaped quotes, as in "We Will Bury You", are part of the names returned.
/// </summary>
public class TwilightCardDefinitions
{
    // Card number 1 to 110, in the deck's order
    private static readonly string[] m_CardNames = new string[]
    {
        "Asia Scoring", "Europe Scoring", "Middle East Scoring", "Duck and Cover", "Five Year Plan",
        "The China Card", "Socialist Governments", "Fidel", "Vietnam Revolts", "Blockade", "Korean War",
        "Romanian Abdication", "Arab-Israeli War", "COMECON", "Nasser", "Warsaw Pact Formed",
        "De Gaulle Leads France", "Captured Nazi Scientist", "Truman Doctrine", "Olympic Games", "NATO",
        "Independent Reds", "Marshall Plan", "Indo-Pakistani War", "Containment", "CIA Created",
        "US/Japan Mutual Defense Pact", "Suez Crisis", "East European Unrest", "Decolonization",
        "Red Scare/Purge", "UN Intervention", "De-Stalinization", "Nuclear Test Ban", "Formosan Resolution",
        "Brush War", "Central America Scoring", "Southeast Asia Scoring", "Arms Race", "Cuban Missile Crisis",
        "Nuclear Subs", "Quagmire", "SALT Negotiations", "Bear Trap", "Summit",
        "How I Learned to Stop Worrying", "Junta", "Kitchen Debates", "Missile Envy", "\"We Will Bury You\"",
        "Brezhnev Doctrine", "Portuguese Empire Crumbles", "South African Unrest", "Allende", "Willy Brandt",
        "Muslim Revolution", "ABM Treaty", "Cultural Revolution", "Flower Power", "U2 Incident", "OPEC",
        "\"Lone Gunman\"", "Colonial Rear Guards", "Panama Canal Returned", "Camp David Accords",
        "Puppet Governments", "Grain Sales to Soviets", "John Paul II Elected Pope",
        "Latin American Death Squads", "OAS Founded", "Nixon Plays the China Card", "Sadat Expels Soviets",
        "Shuttle Diplomacy", "The Voice of America", "Liberation Theology", "Ussuri River Skirmish",
        "\"Ask Not What Your Country Can Do For You\"", "Alliance for Progress", "Africa Scoring",
        "\"One Small Step\"", "South America Scoring", "Iranian Hostage Crisis", "The Iron Lady",
        "Reagan Bombs Libya", "Star Wars", "North Sea Oil", "The Reformer", "Marine Barracks Bombing",
        "Soviets Shoot Down KAL-007", "Glasnost", "Ortega Elected in Nicaragua", "Terrorism",
        "Iran-Contra Scandal", "Chernobyl", "Latin American Debt Crisis", "Tear Down This Wall",
        "\"An Evil Empire\"", "Aldrich Ames Remix", "Pershing II Deployed", "Wargames", "Solidarity",
        "Iran-Iraq War", "Defectors", "The Cambridge Five", "Special Relationship", "NORAD", "Che",
        "Our Man in Tehran", "Yuri and Samantha", "AWACS Sale to Saudis"
    };

    /// <summary>
    /// Card numbers start at 1 while the table starts at 0, hence the minus one: card 1 reads index
    /// 0, "Asia Scoring", card 6 reads index 5, "The China Card", and card 110 reads index 109,
    /// "AWACS Sale to Saudis".
    /// </summary>
    public static string GetCardName(int cardNumber)
    {
        // Card 0 gives index -1 and card 111 gives index 110; both throw IndexOutOfRangeException,
        // as there is no range check.
        return m_CardNames[cardNumber - 1];
    }
}
