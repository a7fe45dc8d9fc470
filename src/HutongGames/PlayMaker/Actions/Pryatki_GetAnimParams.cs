/*
 * Translates a character name into two strings, an animation name and a game object name, and
 * writes them into FSM string variables for later states to use. OnEnter reads charName once,
 * matches it against a fixed table in a switch, and hands the chosen pair to SetStoreParams, which
 * is the only code that writes the outputs. Matching is exact and case-sensitive, so a name with
 * different case or extra spaces matches nothing. A null or unlisted name leaves storeAnim and
 * storeGO holding whatever they held before. The action finishes on the same frame in every case.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Beldero.Utils;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory ("Pryatki")]
    public class Pryatki_GetAnimParams : FsmStateAction
    {
	    /// <summary>
	    /// Key looked up in the table; it is read only on entering the state, so a later change has
	    /// no effect until the state is entered again.
	    /// </summary>
	    public FsmString charName;
	    /// <summary>
	    /// Receives the first string of the matched pair.
	    /// </summary>
	    public FsmString storeAnim;
	    /// <summary>
	    /// Receives the second string of the matched pair; it is always written in the same call as
	    /// storeAnim, so the two never come from different entries.
	    /// </summary>
	    public FsmString storeGO;

        public override void OnEnter()
        {
	        // The value is copied to a local once, and that copy drives both the null check and
	        // the switch.
	        string _name = charName.Value;
	        {
		        // A null name skips the switch entirely, so neither output is touched.
		        if (_name != null)
		        {
			        // There is no default case, so an unmatched name assigns nothing; a state that
			        // needs a fresh result must reset both outputs before entering this one.
			        switch (_name)
			        {
			        case "AKULA":
				        SetStoreParams("AKULA_1_1", "AKULA_PERS"); break;
				    case "BABOCHKA":
				        SetStoreParams("Babochka_Head", "HEAD_CONTROL"); break;
				    case "VERTOLYOT":
				        SetStoreParams("VERT_PIC", "VERTOLYOT_PERS"); break;
				    case "GRUZOVIK":
				        SetStoreParams("KUZOV_11", "KUZOV_CONTROL"); break;
				    case "DINOZAVR":
				        SetStoreParams("HEAD_DINO", "HEAD"); break;
				    case "ENOT":
				        SetStoreParams("HEAD_PADOSTY", "HEAD"); break;
				    case "EZZ":
				        SetStoreParams("EZZ_Head", "HEAD"); break;
				    // ZHUK and LADYBUG store the same pair, so either name yields identical
				    // output.
				    case "ZHUK":
				        SetStoreParams("LADYBUG_PERS_Golova", "LADYBUG_PERS"); break;
				    case "ZAYAC":
				        SetStoreParams("Krol_Pers_HVOST", "KROLIK_PERS"); break;
				    case "INDYK":
				        SetStoreParams("HEAD_GOLOVA", "HEAD"); break;
				    case "YOG":
				        SetStoreParams("YOG_HEAD", "HEAD"); break;
				    case "KOSHKA":
				        SetStoreParams("Kot_HEAD", "HEAD"); break;
				    case "LYAGUSHKA":
				        SetStoreParams("Lyaguha_Head_KVA", "HEAD"); break;
				    case "MASHINKA":
				        SetStoreParams("Mashinka_PYH", "CAR_PERS"); break;
				    case "NOSOROG":
				        SetStoreParams("NOSOROG_HEAD", "HEAD"); break;
				    case "OVECHKA":
				        SetStoreParams("Ovechka_HEAD", "HEAD"); break;
				    case "PAROVOZ":
				        SetStoreParams("PAROVOZ_CIKL", "PAROVOZ_PERS"); break;
				    case "RAKETA":
				        SetStoreParams("VI_FI", "WIFI"); break;
				    case "SVINKA":
				        SetStoreParams("Svinka_XRYU", "SVINKA_PERS"); break;
				    case "TUCHKA":
				        SetStoreParams("TUCHKA_Pers_Ulybka", "TUCHKA_PERS"); break;
				    case "ULITKA":
				        SetStoreParams("Ulitka_Pers_Golova", "ULITKA_PERS"); break;
				    case "FILIN":
				        SetStoreParams("HEAD_SOVA_hoot", "HEAD"); break;
				    case "HOMYAK":
				        SetStoreParams("Ham_H_Ushi_1", "HEAD"); break;
				    case "CVETOK":
				        SetStoreParams("Cvetok_Head", "HEAD"); break;
				    case "CHEREPAHA":
				        SetStoreParams("Cherepaha_Head_Smeh", "HEAD"); break;
				    case "SHMEL":
				        SetStoreParams("Pchela_Pers_Ulybka", "PCHELA_PERS"); break;
				    case "SHCHENOK":
				        SetStoreParams("DOG_breath", "HEAD"); break;
				    case "PODJOMNIY_KRAN":
				        SetStoreParams("KRAN_na_MESTE", "KRAN_PERS"); break;
				    case "MYSHKA":
				        SetStoreParams("MISH_Pers_Golova", "MYSHKA_PERS"); break;
				    case "LOSS":
				        SetStoreParams("LOSS_SMEH", "HEAD"); break;
				    case "EXCAVATOR":
				        SetStoreParams("FARA", "TELO"); break;
				    case "YULA":
				        SetStoreParams("YULA_PERS_START", "YULA_PERS"); break;
				    case "YAHTA":
				        SetStoreParams("KORABLIK_PERS_START", "KORABLIK_PERS"); break;
				    case "AIRPLANE":
				        SetStoreParams("POKACHIVANIE", "Airplane_Pers"); break;
				    case "COW":
				        SetStoreParams("KOROVKA_HEAD", "HEAD"); break;
				    case "GIRAFFE":
				        SetStoreParams("GIRAFFE_HEAD", "HEAD"); break;
				    case "HEN":
				        SetStoreParams("HEN_1", "HEN_PERS"); break;
				    case "INDEEC":
				        SetStoreParams("STRELA", "INDEEC_PERS"); break;
				    case "JELLYFISH":
				        SetStoreParams("KOLOKOLCHIK", "JELLYFISH_PERS"); break;
				    case "LADYBUG":
				        SetStoreParams("LADYBUG_PERS_Golova", "LADYBUG_PERS"); break;
				    case "NEST":
				        SetStoreParams("NEST_1", "NEST_PERS"); break;
				    case "QUEENBEE":
				        SetStoreParams("Pchela_Pers_Ulybka", " Queen-Bee_PERS"); break;
				    case "UFO":
				        SetStoreParams("ULITKA_1", "ULITKA_PERS"); break;
				    case "VAN":
				        SetStoreParams("VAN_PERS", "VAN_PERS_START"); break;
				    case "WHALE":
				        SetStoreParams("WHALE_MASHET", "WHALE_PERS"); break;
				    case "XRAYFISH":
				        // XRAYFISH uses the same string for both outputs.
				        SetStoreParams("PLAVNIKI_ALL", "PLAVNIKI_ALL"); break;
				    case "ZEBRA":
				        SetStoreParams("SHEYA_IGOGO", "SHEYA"); break;
				    case "APPLE":
				        SetStoreParams("Yabloko_2", "APPLE_PERS"); break;
				    case "BIRD":
				        SetStoreParams("PTICHKA_Poklon1", "PTICHKA_PERS"); break;
				    case "BULL":
				        SetStoreParams("HEAD_MUUU", "HEAD"); break;
				    case "CLOWN":
				        SetStoreParams("CLOWN_Head", "HEAD"); break;
				    case "ELEPHANT":
				        SetStoreParams("TU-TU", "ELEPHANT_PERS"); break;
				    case "FAN":
				        SetStoreParams("LOPASTI_Vrashenie", "LOPASTI_VSE_PERS"); break;
				    case "JAGUAR":
				        SetStoreParams("JAGUAR_ZEV", "JAGUAR_PERS"); break;
				    case "OSTRICH":
				        SetStoreParams("OSTRICH_Head", "OSTRICH_PERS"); break;
				    case "PARROT":
				        SetStoreParams(string.Empty, "PARROT_PERS"); break;
				    case "SUN":
				        SetStoreParams("SUN_HEAD", "HEAD"); break;
				    case "XYLOPHONE":
				        SetStoreParams("IGRA_1", "XYLOPHONE_PERS"); break;
				    case "BEAR":
				        SetStoreParams("Head_Radost", "HEAD"); break;
				    case "CHEESE":
				        SetStoreParams("CHEESE_YES", "CHEESE_PERS"); break;
				    case "DOLPHIN":
				        SetStoreParams("DOLFIN_Smex", "DOLPHIN"); break;
				    case "DUCK":
				        SetStoreParams("DUCK_TOP", "DUCK_PERS"); break;
				    case "FOOTBALL":
				        SetStoreParams("Football_Pozitiv", "FOOTBALL_PERS"); break;
				    case "FOX":
				        SetStoreParams("HEAD_Smex", "HEAD"); break;
				    case "HAMBURGER":
				        SetStoreParams("HAMBURGER_IN", "HAMBURGER_PERS"); break;
				    case "IRON":
				        SetStoreParams("Par", "PAR"); break;
				    case "KOALA":
				        SetStoreParams("Koala_Head", "HEAD"); break;
				    case "LION":
				        SetStoreParams("RYCHANIE", "LION_PERS"); break;
				    case "LOBSTER":
				        SetStoreParams("LOBSTER_TAIL", "LOBSTER_PERS"); break;
				    case "GRIB":
				        SetStoreParams("GRIB_Morgaet", "GRIB_PERS"); break;
				    // NINEPINS stores the literal text NONE in both outputs rather than leaving
				    // them alone, so it still overwrites earlier values.
				    case "NINEPINS":
				        SetStoreParams("NONE", "NONE"); break;
				    case "PICTURE":
				        SetStoreParams("Yahta", "KORABLIK_PERS_CONTROL"); break;
				    case "STRAWBERRY":
				        SetStoreParams("Head_2", "HEAD_2"); break;
				    case "UMBRELLA":
				        SetStoreParams("ZAKRYVANIE", "KUPOL_VES"); break;
				    case "UNICORN":
				        SetStoreParams("Head", "UNICORN_PERS"); break;
				    case "WATER_LILY":
				        SetStoreParams("LILY_na_VOLNAH_CIKL", "WATER_LILY_PERS"); break;
				    case "WINDSURF":
				        SetStoreParams("WINDSURF_PERS_na_GREBNE", "WINDSURF_PERS"); break;
				    // The object name includes the (Clone) suffix that Unity gives instantiated
				    // copies, so a lookup by this exact name finds only an object named that way.
				    case "CHICKEN":
				        SetStoreParams("Pers_Skok", "CHICKEN(Clone)"); break;
				    case "WAGON":
				        SetStoreParams("VAGON_KACHANIE", "WAGON_VERH_VES"); break;
				    case "IGUANA":
				        SetStoreParams("Iguana_No", "IGUANA_PERS"); break;
				    }
				}
			}
		    // Called unconditionally after the lookup, so the state ends at once whether or not a
		    // match was found.
		    Finish();
        }
        
        /// <summary>
        /// Writes both outputs in one step; every case goes through here, which keeps the two
        /// strings paired.
        /// </summary>
        private void SetStoreParams(string animation, string neededGO)
        {
	        storeAnim.Value = animation;
		    storeGO.Value = neededGO;
        }
    }
}
