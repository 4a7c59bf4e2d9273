/// <summary>
/// Gets localized card names and descriptions from keys formed by a prefix plus the card's enum
/// name.
/// </summary>
public static class ABUtils {

    public static string CardLocalizedName(this CardsDeckEnum card) {
        return LocalizationManager.LocalizedString("CARD_NAME_" + card);
    }

    public static string CardLocalizedDescription(CardsDeckEnum card) {
        return LocalizationManager.LocalizedString("CARD_DESC_" + card);
    }

}
