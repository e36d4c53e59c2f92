/*
 * Static helpers shared across the game. One group parses strings into numbers, booleans and game
 * enums, falling back to a default instead of failing on bad input. Another maps game enums to the
 * string IDs used with the store and purchase modules. The rest locate save files, preferring
 * Android app directories when the usual persistent path is missing, and load XML save files whose
 * contents may be encrypted.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Text;
using System.Security.Cryptography;
using System.IO;

public class GlobalFunctions
{

    #region String Conversion
    /// <summary>
    /// Convert a string to float.
    /// </summary>
    /// <param name="valueString">The string value.</param>
    /// <param name="provider">The number format; the game data's (invariant) when none is given.</param>
    /// <returns>Return the -converted float value.</returns>
    public static float ConvertStringToFloat(string valueString, IFormatProvider provider = null)
    {
        // Parsed as a double and then cast to float. With no provider, the invariant culture is
        // used, so "1.5" reads as 1.5 whatever the device locale. A FormatException, such as for
        // "abc", yields 0.
        float value = 0;
        try
        {
            value = (float)Convert.ToDouble(valueString, provider ?? System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (FormatException e)
        {
            value = 0;
        }
        return value;
    }
    /// <summary>
    /// Convert a string to int.
    /// </summary>
    /// <param name="valueString">The string value.</param>
    /// <returns>Return the -converted int value.</returns>
    public static int ConvertStringToInt(string valueString)
    {
        // Convert.ToInt32 uses the current culture and returns 0 for null. Text that is not a
        // number yields 0, but an out-of-range value such as "3000000000" raises
        // OverflowException, which is not caught here.
        int value = 0;
        try
        {
            value = Convert.ToInt32(valueString);
        }
        catch (FormatException e)
        {
            value = 0;
        }
        return value;
    }
    /// <summary>
    /// Convert a string to bool.
    /// </summary>
    /// <param name="valueString">The string value.</param>
    /// <returns>Return the -converted bool value.</returns>
    public static bool ConvertStringToBool(string valueString)
    {
        // Convert.ToBoolean accepts "true" or "false" in any letter case, ignoring surrounding
        // spaces, and returns false for null. Any other text, such as "1", yields false.
        bool value = false;
        try
        {
            value = Convert.ToBoolean(valueString);
        }
        catch (FormatException e)
        {
            value = false;
        }
        return value;
    }
    /// <summary>
    /// Convert a string to the MapType enum value.
    /// </summary>
    /// <param name="str">The string value.</param>
    /// <returns>Return the -converted MapType value.</returns>
    public static MapType ConvertStringToMapType(string str)
    {
        // Matching is exact and case-sensitive, so "warrior" or an unknown name logs a warning and
        // returns WARRIOR.
        MapType mapType = MapType.WARRIOR;
        switch (str)
        {
            case "WARRIOR":
                mapType = MapType.WARRIOR;
                break;
            case "HEART":
                mapType = MapType.HEART;
                break;
            case "VISION":
                mapType = MapType.VISION;
                break;
            default:
                Debug.LogWarning("The current string " + str + "is not a valid Map Type.");
                break;
        }
        return mapType;
    }
    /// <summary>
    /// Convert a string to the AnimalSpirit enum value.
    /// </summary>
    /// <param name="str">The string value.</param>
    /// <returns>Return the -converted AnimalSpirit value.</returns>
    public static AnimalSpirit ConvertStringToSpiritAnimal(string str)
    {
        // Polar bear is matched by the text "BEAR". The text "POLARBEAR" falls through to the
        // default, which returns BUFFALO with a warning.
        AnimalSpirit animalSpirit = AnimalSpirit.BUFFALO;
        switch (str)
        {
            case "BUFFALO":
                animalSpirit = AnimalSpirit.BUFFALO;
                break;
            case "EAGLE":
                animalSpirit = AnimalSpirit.EAGLE;
                break;
            case "WOLF":
                animalSpirit = AnimalSpirit.WOLF;
                break;
            case "SPIDER":
                animalSpirit = AnimalSpirit.SPIDER;
                break;
            case "PHOENIX":
                animalSpirit = AnimalSpirit.PHOENIX;
                break;
            case "BEAR":
                animalSpirit = AnimalSpirit.POLARBEAR;
                break;
            case "DOLPHIN":
                animalSpirit = AnimalSpirit.DOLPHIN;
                break;
            default:
                Debug.LogWarning("The current string " + str + "is not a valid Animal Spirit.");
                break;
        }
        return animalSpirit;
    }
    #endregion

    #region Soomla Game Convertions
    /// <summary>
    /// Animals are grouped three, two and two onto ICOSA, OCTA and TETRA. Any other value logs a
    /// warning and returns PREMIUM.
    /// </summary>
    public static CurrenciesType ConvertAnimalSpiritToCurrencyType(AnimalSpirit animal)
    {
        CurrenciesType type = CurrenciesType.PREMIUM;
        switch (animal)
        {
            case AnimalSpirit.BUFFALO:
            case AnimalSpirit.EAGLE:
            case AnimalSpirit.WOLF:
                type = CurrenciesType.ICOSA;
                break;
            case AnimalSpirit.SPIDER:
            case AnimalSpirit.PHOENIX:
                type = CurrenciesType.OCTA;
                break;
            case AnimalSpirit.POLARBEAR:
            case AnimalSpirit.DOLPHIN:
                type = CurrenciesType.TETRA;
                break;
            default:
                Debug.LogWarning("The current Animal Spirit " + animal + "is not a valid Soomla Currency.");
                break;
        }
        return type;
    }

    /// <summary>
    /// Consistent with ConvertMapTypeToRideAnAnimalSpirit combined with the animal-to-currency
    /// mapping. For example, HEART gives OCTA here, and HEART's ride animal SPIDER also gives OCTA.
    /// </summary>
    public static CurrenciesType ConvertMapTypeToCurrencyType(MapType type)
    {
        CurrenciesType currType = CurrenciesType.PREMIUM;
        switch (type)
        {
            case MapType.WARRIOR:
                currType = CurrenciesType.ICOSA;
                break;
            case MapType.HEART:
                currType = CurrenciesType.OCTA;
                break;
            case MapType.VISION:
                currType = CurrenciesType.TETRA;
                break;
            default:
                Debug.LogWarning("The current MapType " + type + "is not a valid Soomla Currency.");
                break;
        }
        return currType;
    }

    /// <summary>
    /// REAL_MONEY deliberately maps to null without a warning. Unlisted values also return null,
    /// but log a warning.
    /// </summary>
    public static string ConvertGameCurrencyToCurrencyID(CurrenciesType type)
    {
        string ID = null;
        switch (type)
        {
            case CurrenciesType.PREMIUM:
                ID = "premium_currency_id";
                break;
            case CurrenciesType.ICOSA:
                ID = "icosa_currency_id";
                break;
            case CurrenciesType.OCTA:
                ID = "octa_currency_id";
                break;
            case CurrenciesType.TETRA:
                ID = "tetra_currency_id";
                break;
            case CurrenciesType.REAL_MONEY:
                ID = null;
                break;
            default:
                Debug.LogWarning("The current CurrencyType " + type + "is not a valid Soomla ID Currency.");
                break;
        }
        return ID;
    }

    /// <summary>
    /// The three-tier crystal packs for each map use fixed IDs. The black crystal packs pass their
    /// product strings through ConvertProductId, so their IDs are those strings in lower case.
    /// Unlisted values return null.
    /// </summary>
    public static string ConvertGameCurrencyToCurrencyPackID(CurrencyPackType type)
    {
        string ID = null;
        switch (type)
        {
            case CurrencyPackType.WARRIOR_CRYSTALS_PACK_1:
                ID = "warrior_crystals_pack_1_id";
                break;
            case CurrencyPackType.WARRIOR_CRYSTALS_PACK_2:
                ID = "warrior_crystals_pack_2_id";
                break;
            case CurrencyPackType.WARRIOR_CRYSTALS_PACK_3:
                ID = "warrior_crystals_pack_3_id";
                break;
            case CurrencyPackType.HEART_CRYSTALS_PACK_1:
                ID = "heart_crystals_pack_1_id";
                break;
            case CurrencyPackType.HEART_CRYSTALS_PACK_2:
                ID = "heart_crystals_pack_2_id";
                break;
            case CurrencyPackType.HEART_CRYSTALS_PACK_3:
                ID = "heart_crystals_pack_3_id";
                break;
            case CurrencyPackType.VISION_CRYSTALS_PACK_1:
                ID = "vision_crystals_pack_1_id";
                break;
            case CurrencyPackType.VISION_CRYSTALS_PACK_2:
                ID = "vision_crystals_pack_2_id";
                break;
            case CurrencyPackType.VISION_CRYSTALS_PACK_3:
                ID = "vision_crystals_pack_3_id";
                break;
            case CurrencyPackType.BLACK_CRYSTALS_PACK_1:
                ID = ConvertProductId("com.ElbeLia.Skate.crystal1");
                break;
            case CurrencyPackType.BLACK_CRYSTALS_PACK_2:
                ID = ConvertProductId("com.ElbeLia.Skate.crystal2");
                break;
            case CurrencyPackType.BLACK_CRYSTALS_PACK_3:
                ID = ConvertProductId("com.ElbeLia.Skate.crystal3");
                break;
            case CurrencyPackType.BLACK_CRYSTALS_PACK_4:
                ID = ConvertProductId("com.ElbeLia.Skate.crystal4");
                break;
            case CurrencyPackType.BLACK_CRYSTALS_PACK_5:
                ID = ConvertProductId("com.ElbeLia.Skate.crystal5");
                break;
            default:
                Debug.LogWarning("The current CurrencyPackType " + type + "is not a valid Soomla ID Currency Pack.");
                break;
        }
        return ID;
    }

    /// <summary>
    /// Purchasable IAP entries go through ConvertProductId and all others use fixed IDs. Unlisted
    /// values log a warning and return null.
    /// </summary>
    public static string ConvertItemTypeToItemID(ItemType type)
    {
        string ID = null;
        switch (type)
        {
            case ItemType.MYSTERYBOX:
                ID = "mysteryBox_id";
                break;
            case ItemType.DOUBLE_COINS_FOREVER:
                ID = ConvertProductId("com.ElbeLia.Skate.DoubleCoinsForever");
                break;
            case ItemType.REINCARNATETOKEN:
                ID = "reincarnation_single_id";
                break;
            case ItemType.REINCARNATETOKEN_PACK_IAP:
                ID = ConvertProductId("com.elbelia.skate.reincarnation");
                break;
            case ItemType.REINCARNATETOKEN_PACK_1:
                ID = "reincarnation_pack_1_id";
                break;
            case ItemType.REINCARNATETOKEN_PACK_2:
                ID = "reincarnation_pack_2_id";
                break;
            case ItemType.REINCARNATETOKEN_PACK_3:
                ID = "reincarnation_pack_3_id";
                break;
            case ItemType.REINCARNATETOKEN_PACK_4:
                ID = "reincarnation_pack_4_id";
                break;
            case ItemType.STARTERSALE_PACK_IAP:
                ID = ConvertProductId("com.ElbeLia.Skate.StarterSale");
                break;
            default:
                Debug.LogWarning("The current Item type " + type + "is not a valid Soomla ID Item.");
                break;
        }
        return ID;
    }


    /// <summary>
    /// Only HEART and VISION have a map ID. WARRIOR and every other value return null with a
    /// warning.
    /// </summary>
    public static string ConvertMapTypeToMapID(MapType type)
    {
        string ID = null;
        switch (type)
        {
            case MapType.HEART:
                ID = "heartPath_id";
                break;
            case MapType.VISION:
                ID = "visionPath_id";
                break;
            default:
                Debug.LogWarning("The current Map type " + type + "is not a valid Soomla ID Map.");
                break;
        }
        return ID;
    }

    /// <summary>
    /// The ID is preset to the ROCCO value, so an unlisted type still returns "Rocco_grp" after
    /// logging a warning.
    /// </summary>
    public static string ConvertCharacterTypeToCharacterID(CharacterType type)
    {
        string ID = "Rocco_grp";
        switch (type)
        {
            case CharacterType.ROCCO:
                ID = "Rocco_grp";
                break;
            case CharacterType.RICCI:
                ID = "Ricci_grp";
                break;
            case CharacterType.SKATEBOARD_DEFAULT:
                ID = "Skateboard_default_id";
                break;
            case CharacterType.SKATEBOARD_EAGLE:
                ID = "Skateboard_eagle_id";
                break;
            case CharacterType.SKATEBOARD_FLAME:
                ID = "Skateboard_flame_id";
                break;
            case CharacterType.SKATEBOARD_RED:
                ID = "Skateboard_red_id";
                break;
            case CharacterType.SKATEBOARD_BLUE:
                ID = "Skateboard_blue_id";
                break;
            case CharacterType.SKATEBOARD_RAINBOW:
                ID = "Skateboard_rainbow_id";
                break;
            case CharacterType.SKATEBOARD_FIRE:
                ID = "Skateboard_fire_id";
                break;
            case CharacterType.SKATEBOARD_SKULL:
                ID = "Skateboard_skull_id";
                break;
            case CharacterType.SKATEBOARD_ROCKET:
                ID = "Skateboard_rocket_id";
                break;
            case CharacterType.SKATEBOARD_ORIGIN:
                ID = "Skateboard_origin_id";
                break;
            default:
                Debug.LogWarning("The current Character type " + type + "is not a valid Soomla Character ID.");
                break;
        }
        return ID;
    }

    /// <summary>
    /// Reverse lookup by converting every enum value and comparing the result with the given ID.
    /// The first equal result wins. An ID that matches nothing returns ROCCO.
    /// </summary>
    public static CharacterType ConvertCharacterIDToCharacterType(string characterId)
    {
        foreach(CharacterType type in Enum.GetValues(typeof(CharacterType)))
        {
            string id = ConvertCharacterTypeToCharacterID(type);
            if(characterId == id)
            {
                return type;
            }
        }
        return CharacterType.ROCCO;
    }

    public static string ConvertAnimalSpiritToAnimalID(AnimalSpirit animal)
    {
        string id = null;
        switch (animal)
        {
            case AnimalSpirit.BUFFALO:
                id = "buffalo_id";
                break;
            case AnimalSpirit.EAGLE:
                id = "eagle_id";
                break;
            case AnimalSpirit.WOLF:
                id = "wolf_id";
                break;
            case AnimalSpirit.SPIDER:
                id = "spider_id";
                break;
            case AnimalSpirit.PHOENIX:
                id = "phoenix_id";
                break;
            case AnimalSpirit.POLARBEAR:
                id = "polarBear_id";
                break;
            case AnimalSpirit.DOLPHIN:
                id = "dolphin_id";
                break;
            default:
                Debug.LogWarning("The current Animal Spirit " + animal + " is not a valid Soomla ID Currency.");
                break;
        }
        return id;
    }

    /// <summary>
    /// Always returns the level-0 upgrade ID of the animal, or null with a warning for an unlisted
    /// animal.
    /// </summary>
    public static string ConvertAnimalSpiritToGeneralUpgradeID(AnimalSpirit animal)
    {
        string upgradeId = null;
        switch (animal)
        {
            case AnimalSpirit.BUFFALO:
                upgradeId = "buffalo_upgrade_id_0";
                break;
            case AnimalSpirit.EAGLE:
                upgradeId = "eagle_upgrade_id_0";
                break;
            case AnimalSpirit.WOLF:
                upgradeId = "wolf_upgrade_id_0";
                break;
            case AnimalSpirit.SPIDER:
                upgradeId = "spider_upgrade_id_0";
                break;
            case AnimalSpirit.PHOENIX:
                upgradeId = "phoenix_upgrade_id_0";
                break;
            case AnimalSpirit.POLARBEAR:
                upgradeId = "polarBear_upgrade_id_0";
                break;
            case AnimalSpirit.DOLPHIN:
                upgradeId = "dolphin_upgrade_id_0";
                break;
            default:
                Debug.LogWarning("The current Animal Spirit " + animal + "is not a valid Soomla ID Upgrade.");
                break;
        }
        return upgradeId;
    }

    /// <summary>
    /// Returns true for exactly the four power-ups that ConvertPowerUpToPowerUpID maps to an ID.
    /// </summary>
    public static bool isIDAvailable(PowerUpType type)
    {
        switch (type)
        {
            case PowerUpType.COINMAGNET:
            case PowerUpType.COINS_MULTIPLIER:
            case PowerUpType.SHIELD:
            case PowerUpType.SUPER_START:
                return true;
            default:
                return false;
        }
    }
    //Returns the ID of any of the power Ups. Please, use isIDAvailable to check if the power Up has an assigned ID from Soomla.
    public static string ConvertPowerUpToPowerUpID(PowerUpType type)
    {
        string ID = null;
        switch (type)
        {
            case PowerUpType.SHIELD:
                ID = "shield_id";
                break;
            case PowerUpType.SUPER_START:
                ID = "superStart_id";
                break;
            case PowerUpType.COINMAGNET:
                ID = "coinMagnet_id";
                break;
            case PowerUpType.COINS_MULTIPLIER:
                ID = "coinsMultiplier_id";
                break;
            default:
                Debug.LogWarning("The current PowerUp " + type + "is not a valid Soomla ID object.");
                break;
        }
        return ID;
    }

    /// <summary>
    /// Built from the lower-cased enum name, the text "_upgrade_0" and the level. EAGLE at level 2
    /// gives "eagle_upgrade_02", and level 10 gives "eagle_upgrade_010", because the 0 is fixed
    /// text rather than padding. This scheme has no "_id" part, unlike
    /// ConvertAnimalSpiritToGeneralUpgradeID.
    /// </summary>
    public static string ConvertAnimalToUpgradeID(int animalIndex, int indexLevel)
    {
        return ((AnimalSpirit)animalIndex).ToString().ToLower() + "_upgrade_0" + indexLevel.ToString();
    }

    /// <summary>
    /// Same pattern for power-ups: COINS_MULTIPLIER at level 1 gives "coins_multiplier_upgrade_01".
    /// </summary>
    public static string ConvertPowerUpToUpgradeID(int powerUpIndex, int indexLevel)
    {
        return ((PowerUpType)powerUpIndex).ToString().ToLower() + "_upgrade_0" + indexLevel.ToString();
    }

    #endregion

    /// <summary>
    /// PowerUpType.COUNT selects the animal that depends on the map. SHOOT_UP_AND_FLY gives EAGLE,
    /// HIGH_JUMP gives WOLF, and every other power-up gives BUFFALO.
    /// </summary>
    public static AnimalSpirit ConvertPowerUpToAnimalSpirit(PowerUpType type, MapType map)
    {
        if (type == PowerUpType.SHOOT_UP_AND_FLY)
        {
            return AnimalSpirit.EAGLE;
        }
        if (type == PowerUpType.COUNT)
        {
            return ConvertMapTypeToRideAnAnimalSpirit(map);
        }
        if (type == PowerUpType.HIGH_JUMP)
        {
            return AnimalSpirit.WOLF;
        }
        return AnimalSpirit.BUFFALO;
    }

    /// <summary>
    /// An unlisted map logs a warning and returns BUFFALO, the same result as WARRIOR.
    /// </summary>
    public static AnimalSpirit ConvertMapTypeToRideAnAnimalSpirit(MapType map)
    {
        AnimalSpirit animal = AnimalSpirit.BUFFALO;
        switch (map)
        {
            case MapType.WARRIOR:
                animal = AnimalSpirit.BUFFALO;
                break;
            case MapType.HEART:
                animal = AnimalSpirit.SPIDER;
                break;
            case MapType.VISION:
                animal = AnimalSpirit.POLARBEAR;
                break;
            default:
                Debug.LogWarning("The current Map type " + map + "is not a valid Animal ID.");
                break;
        }
        return animal;
    }

    /// <summary>
    /// Exact, case-sensitive match. Unknown text returns SegmentPartType.COUNT without a warning,
    /// so callers must treat COUNT as "no match".
    /// </summary>
    public static SegmentPartType ConvertStringToSegmentPartType(string segmentPartType)
    {
        switch (segmentPartType)
        {
            case "DEFAULT":
                return SegmentPartType.DEFAULT;
            case "DOUBLE":
                return SegmentPartType.DOUBLE;
            case "HOLE":
                return SegmentPartType.HOLE;
            case "HOLE_BEGIN":
                return SegmentPartType.HOLE_BEGIN;
            case "HOLE_BIRD":
                return SegmentPartType.HOLE_BIRD;
            case "HOLE_END":
                return SegmentPartType.HOLE_END;
            case "SUPERJUMP_BEGIN":
                return SegmentPartType.SUPERJUMP_BEGIN;
            case "SUPERJUMP_END":
                return SegmentPartType.SUPERJUMP_END;
            default:
                return SegmentPartType.COUNT;
        }
    }

    /// <summary>
    /// The close callback fetches the queue's top modal at the moment the window closes and reports
    /// that modal as finished hiding. The new window is queued rather than shown immediately.
    /// </summary>
    public static void CreateErrorWindow(string text)
    {
        ModalQueue mq = newUIManager.GetInstance().GetComponent<ModalQueue>();
        ModalView newModal = ErrorWindow.CreateErrorWindow(() =>
        {
            newUIManager.GetInstance().GetComponent<ModalQueue>().OnModalHideFinished(mq.GetTopModal());
        }, text);
        mq.EnqueueModal(newModal);
    }

    #region File Handling
    /// <summary>
    /// Cache for the external app directory. A null value means the path has not been resolved yet,
    /// and an empty string means resolution already failed, so the Java calls are not repeated.
    /// </summary>
    static string m_androidPersistentPath = null;
    /// <summary>
    /// Same caching rule for the internal app files directory.
    /// </summary>
    private static string m_androidAlternativePath = null;

    /// <summary>
    /// Makes Android Java calls, so it is meant for Android. The external files directory is looked
    /// up only when the storage state is "mounted". Any null or empty result is stored as an empty
    /// string. Each Java reference is released by its using block.
    /// </summary>
    private static string androidPersistentPath
    {
        get
        {
            if (m_androidPersistentPath == null)
            {
                using (var envClass = new AndroidJavaClass("android.os.Environment"))
                {
                    string state = envClass.CallStatic<string>("getExternalStorageState");
                    if (state == "mounted")
                    {
                        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (var context = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                // use Context.getExternalFilesDir() so it's app private.
                                m_androidPersistentPath = context.Call<AndroidJavaObject>("getExternalFilesDir", System.String.Empty).Call<string>("getCanonicalPath");
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(m_androidPersistentPath))
                {
                    m_androidPersistentPath = string.Empty;
                }
            }
            return m_androidPersistentPath;
        }
    }

    /// <summary>
    /// Resolves the app's internal files directory through the current activity, caching the result
    /// the same way as androidPersistentPath.
    /// </summary>
    private static string androidAlternativePath
    {
        get
        {
            if (m_androidAlternativePath == null)
            {
                using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (var context = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        // use Context.getFilesDir() so it's not public.
                        m_androidAlternativePath = context.Call<AndroidJavaObject>("getFilesDir").Call<string>("getCanonicalPath");
                    }
                }

                if (string.IsNullOrEmpty(m_androidAlternativePath))
                {
                    m_androidAlternativePath = string.Empty;
                }
            }
            return m_androidAlternativePath;
        }
    }

    /// <summary>
    /// Builds two candidate paths. The first uses persistentDataPath, or the external Android
    /// directory when that is empty. The second uses the internal files directory on Android and
    /// the same base on other platforms. The second candidate is chosen when the base is empty or
    /// "/", or when a file already exists there. On Android with a usable base and no internal
    /// copy, the first candidate is returned. Elsewhere both candidates are the same string.
    /// </summary>
    public static string GetFilePath(string name)
    {
        // By default use Application.persistentDataPath
        string path = Application.persistentDataPath;

        // On Android if persistentDataPath fails try using our own directory.
        if (string.IsNullOrEmpty(path))
        {
            path = androidPersistentPath;
        }
        string firstOption = path + "/" + name;

        var secondPath = Application.platform == RuntimePlatform.Android ? androidAlternativePath : path;
        string secondOption = secondPath + "/" + name;

        string result;

        if (string.IsNullOrEmpty(path) || path == "/" || File.Exists(secondOption))
        {
            result = secondOption;
        }
        else
        {
            result = firstOption;
        }
        return result;
    }

    /// <summary>
    /// Returns null when the file is missing or is not well-formed XML. Other I/O exceptions are
    /// not caught. Setting XmlResolver to null stops the document from fetching external DTDs or
    /// entities while loading.
    /// </summary>
    public static XmlDocument CheckFile(string name)
    {
        string path = GetFilePath(name);
        if (!File.Exists(path))
        {
            return null;
        }

        var xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        try
        {
            xmlDoc.Load(path);
        }
        catch (XmlException)
        {
            return null;
        }
        return xmlDoc;
    }

    /// <summary>
    /// A root element with at most one child node is treated as encrypted. Its text is decrypted
    /// and parsed back in as the element's own XML. A root with several children is returned
    /// untouched. Because a single-child root always takes the decrypt path, such a root must hold
    /// Base64 ciphertext, or Decrypt throws.
    /// </summary>
    public static XmlElement DecryptFile(XmlDocument xmlDoc)
    {
        XmlElement element = xmlDoc.DocumentElement;
        if (element.ChildNodes.Count <= 1)
        {
            //Decrypt the data
            string decryptedData = Decrypt(element.InnerText);
            element.InnerXml = decryptedData;
        }

        return element;
    }

    /// <summary>
    /// Reverses AES (Rijndael with its default 128-bit block) in ECB mode with PKCS7 padding, so no
    /// IV is involved. The key bytes are the UTF-8 bytes of the embedded key string. Input that is
    /// not valid Base64 throws FormatException, and the plaintext is read back as UTF-8.
    /// </summary>
    private static string Decrypt(string toDecrypt)
    {
        byte[] key = Encoding.UTF8.GetBytes("12345678901234567890123456789012");
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = key;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

        return Encoding.UTF8.GetString(resultArray);
    }
    #endregion

    /// <summary>
    /// ToLower uses the current culture's casing rules.
    /// </summary>
    public static string ConvertProductId(string text)
    {
        string returnedString = text;
        return returnedString.ToLower();
    }
}
