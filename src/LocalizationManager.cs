/*
 * Builds a table of UI strings for the device language and serves them by STRING_ID. Init must run
 * first: it reads the language id, creates a fresh dictionary and fills it from one of six
 * branches. An exact "en_US" match is tested first, then substring tests for Portuguese, Spanish,
 * German and French in that order, with English as the fallback. Each branch sets all 24 ids, so
 * after Init any enum value can be looked up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Stays null until Init runs, so calling GetString before Init throws a
    /// NullReferenceException.
    /// </summary>
    private Dictionary<STRING_ID, string> stringMap;

    /// <summary>
    /// Holds whatever PreciseLocale.GetLanguageID returns; only Init reads it, and it is not
    /// consulted again after the table is built.
    /// </summary>
    private string languageId;
    /// <summary>
    /// Matched exactly, so other English ids such as "en_GB" go to the fallback branch, which holds
    /// the same strings.
    /// </summary>
    private string EN_US = "en_US";

    /// <summary>
    /// Only the short two-letter prefixes of each language take part in matching.
    /// </summary>
    private string PT_COMMON = "pt";
    private string PT_BR = "pt_BR";
    private string PT_PT = "pt_PT";

    private string ES_COMMON = "es";
    private string ES_ES = "es_ES";
    private string ES_AR = "es_AR";

    private string DE_COMMON = "de";

    private string FR_COMMON = "fr";

    /// <summary>
    /// Calling Init again replaces the whole table, so a changed device language takes effect only
    /// after another Init call.
    /// </summary>
    public void Init()
    {
        languageId = PreciseLocale.GetLanguageID();
        Debug.Log("Language ID: " + languageId);

        stringMap = new Dictionary<STRING_ID, string>();

        // String.Compare returns 0 only for equal strings, and this overload is case-sensitive, so
        // "EN_US" or "en-US" would not match here.
        if (String.Compare(languageId, EN_US) == 0)
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "tap to start";
            stringMap[STRING_ID.LEVEL_TITLE] = "LEVEL";
            stringMap[STRING_ID.RESTART] = "Restart";
            // The "\n" splits the guide into two lines wherever the text is shown.
            stringMap[STRING_ID.GUIDE_PLAY] = "tap to jump\nhold to flip";
            stringMap[STRING_ID.GUIDE_RETRY] = "tap to retry";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "tap to next level";
            stringMap[STRING_ID.GUIDE_RESTART] = "tap to restart";
            stringMap[STRING_ID.TITLE_TARGET] = "Target";
            stringMap[STRING_ID.TITLE_RESULT] = "Result";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fail";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Good";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Awesome";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfect";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Game Over";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congarulation";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "You have done all level";
            // The leading space and the two trailing spaces in FORWARD and REVERT are part of the
            // stored values and reach callers unchanged.
            stringMap[STRING_ID.DEGREE] = " degree";
            stringMap[STRING_ID.FAIL] = "fail";
            stringMap[STRING_ID.FORWARD] = "Forward  ";
            stringMap[STRING_ID.REVERT] = "Revert  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Home";
            stringMap[STRING_ID.PAUSE_RESUME] = "Resume";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remove Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 jump/level";
        }
        else if (languageId.Contains(PT_COMMON))
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "Clique para começar";
            stringMap[STRING_ID.LEVEL_TITLE] = "NÍVEL";
            stringMap[STRING_ID.RESTART] = "Reiniciar";
            stringMap[STRING_ID.GUIDE_PLAY] = "toque para pular\nsegure para virar";
            stringMap[STRING_ID.GUIDE_RETRY] = "toque para tentar novamente";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "toque para o próximo nível";
            stringMap[STRING_ID.GUIDE_RESTART] = "toque para reiniciar";
            stringMap[STRING_ID.TITLE_TARGET] = "Alvo";
            stringMap[STRING_ID.TITLE_RESULT] = "Resultado";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Falhou";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Boa";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Impressionante";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfeito";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Fim de jogo";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congratulação";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "Você fez todo o nível";
            stringMap[STRING_ID.DEGREE] = " grau";
            stringMap[STRING_ID.FAIL] = "falhou";
            stringMap[STRING_ID.FORWARD] = "Frente  ";
            stringMap[STRING_ID.REVERT] = "Reverter  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Casa";
            stringMap[STRING_ID.PAUSE_RESUME] = "Retomar";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remover Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saltar/nível";

        }
        else if (languageId.Contains(ES_COMMON))
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "toque para comenzar";
            stringMap[STRING_ID.LEVEL_TITLE] = "NIVEL";
            stringMap[STRING_ID.RESTART] = "Reiniciar";
            stringMap[STRING_ID.GUIDE_PLAY] = "toque para saltar\nmantener para voltear";
            stringMap[STRING_ID.GUIDE_RETRY] = "toque para volver a intentar";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "toca al siguiente nivel";
            stringMap[STRING_ID.GUIDE_RESTART] = "toque para reiniciar";
            stringMap[STRING_ID.TITLE_TARGET] = "Objetivo";
            stringMap[STRING_ID.TITLE_RESULT] = "Resultado";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fallar";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Bueno";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Increíble";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfecto";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Juego terminado";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Enhorabuena";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "Has hecho todo el nivel";
            stringMap[STRING_ID.DEGREE] = " grado";
            stringMap[STRING_ID.FAIL] = "fallar";
            stringMap[STRING_ID.FORWARD] = "Adelante  ";
            stringMap[STRING_ID.REVERT] = "Revertir  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Casa";
            stringMap[STRING_ID.PAUSE_RESUME] = "Continuar";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Retirar Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saltar/nivel";
        }
        else if (languageId.Contains(DE_COMMON))
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "Tippe, um zu starten";
            stringMap[STRING_ID.LEVEL_TITLE] = "NIVEAU";
            stringMap[STRING_ID.RESTART] = "Neustart";
            stringMap[STRING_ID.GUIDE_PLAY] = "Tippe, um zu springen\nhalte, um umzudrehen";
            stringMap[STRING_ID.GUIDE_RETRY] = "Tippe, um es erneut zu versuchen";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "Tippe auf die nächste Ebene";
            stringMap[STRING_ID.GUIDE_RESTART] = "tippen, um neu zu starten";
            stringMap[STRING_ID.TITLE_TARGET] = "Ziel";
            stringMap[STRING_ID.TITLE_RESULT] = "Ergebnis";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Scheitern";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Gut";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Genial";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfekt";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Spiel ist aus";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Glückwunsch";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "Du hast alle Level gemacht";
            stringMap[STRING_ID.DEGREE] = " grad";
            stringMap[STRING_ID.FAIL] = "scheitern";
            stringMap[STRING_ID.FORWARD] = "Nach vorne  ";
            stringMap[STRING_ID.REVERT] = "Zurückkehren  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Zuhause";
            stringMap[STRING_ID.PAUSE_RESUME] = "Fortsetzen";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Löschen Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 springen/Niveau";
        }
        else if (languageId.Contains(FR_COMMON))
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "appuyez pour commencer";
            stringMap[STRING_ID.LEVEL_TITLE] = "NIVEAU";
            stringMap[STRING_ID.RESTART] = "Redémarrer";
            stringMap[STRING_ID.GUIDE_PLAY] = "appuyez sur pour sauter\ntenir pour retourner";
            stringMap[STRING_ID.GUIDE_RETRY] = "cliquer pour réessayer";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "appuyez sur le niveau suivant";
            stringMap[STRING_ID.GUIDE_RESTART] = "appuyez sur pour redémarrer";
            stringMap[STRING_ID.TITLE_TARGET] = "Cible";
            stringMap[STRING_ID.TITLE_RESULT] = "Résultat";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Échouer";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Bien";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Impressionnant";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Parfait";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Jeu terminé";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Félicitation";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "Vous avez fait tous les niveaux";
            stringMap[STRING_ID.DEGREE] = " degré";
            stringMap[STRING_ID.FAIL] = "échouer";
            stringMap[STRING_ID.FORWARD] = "Vers l'avant  ";
            stringMap[STRING_ID.REVERT] = "Revenir  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Accueil";
            stringMap[STRING_ID.PAUSE_RESUME] = "Reprendre";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Retirer Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saut/niveau";
        }
        else 
        {
            stringMap[STRING_ID.MAIN_GUIDE] = "tap to start";
            stringMap[STRING_ID.LEVEL_TITLE] = "LEVEL";
            stringMap[STRING_ID.RESTART] = "Restart";
            stringMap[STRING_ID.GUIDE_PLAY] = "tap to jump\nhold to flip";
            stringMap[STRING_ID.GUIDE_RETRY] = "tap to retry";
            stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "tap to next level";
            stringMap[STRING_ID.GUIDE_RESTART] = "tap to restart";
            stringMap[STRING_ID.TITLE_TARGET] = "Target";
            stringMap[STRING_ID.TITLE_RESULT] = "Result";
            stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fail";
            stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Good";
            stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Awesome";
            stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfect";
            stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Game Over";
            stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congarulation";
            stringMap[STRING_ID.TARGET1_DONE_ALL] = "You have done all level";
            stringMap[STRING_ID.DEGREE] = " degree";
            stringMap[STRING_ID.FAIL] = "fail";
            stringMap[STRING_ID.FORWARD] = "Forward  ";
            stringMap[STRING_ID.REVERT] = "Revert  ";
            stringMap[STRING_ID.PAUSE_HOME] = "Home";
            stringMap[STRING_ID.PAUSE_RESUME] = "Resume";
            stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remove Ads";
            stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 jump/level";
        }
    }

    /// <summary>
    /// Reads the dictionary indexer directly. An id absent from the table would throw a
    /// KeyNotFoundException, but Init fills every enum member in every branch.
    /// </summary>
    public string GetString(STRING_ID id)
    {
        return stringMap[id];
    }
}

/// <summary>
/// Keys of the string table; adding a member means adding a matching entry to all six branches in
/// Init, or GetString throws for it.
/// </summary>
public enum STRING_ID
{
    MAIN_GUIDE,
    LEVEL_TITLE,
    RESTART,
    GUIDE_PLAY,
    GUIDE_RETRY,
    GUIDE_NEXT_LEVEL,
    GUIDE_RESTART,
    TITLE_TARGET,
    TITLE_RESULT,
    TITLE_RESULT_FAIL,
    TITLE_RESULT_GOOD,
    TITLE_RESULT_AWESOME,
    TITLE_RESULT_PERFECT,
    TITLE_RESULT_GAME_OVER,
    TITLE_RESULT_CONGAT,
    TARGET1_DONE_ALL,
    DEGREE,
    FAIL,
    FORWARD,
    REVERT,
    PAUSE_HOME,
    PAUSE_RESUME,
    PAUSE_REMOVE_ADS,
    PAUSE_BUY_TRY
}
