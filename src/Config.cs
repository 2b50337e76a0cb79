/*
 * Base for per-product configuration: subclasses supply the template pieces, while config and
 * setConfig store two screen scale values in PlayerPrefs under hauteur_pixel and largeur_pixel.
 * config scans newline-separated lines of at least five semicolon-separated fields (two scale
 * values, two pixel dimensions and a device-model field) and stores the scales from the first line
 * that fits this device.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Classe abstraite permettant de charger les points de configuration des différentes types de pièces. 
/// </summary>
public abstract class Config {

    /// <summary>
    /// Methode permettant d'instancier les pièces de base pour comparer les points de l'utilisateur
    /// </summary>
    /// <returns> retourne un liste de pièces qui par défaut sont à l'echelle standard</returns>
    public abstract List<Piece> createPiece();

    /// <summary>
    /// classe du constructeur par défaut de l'appareil
    /// </summary>
	protected Config() { }

    /// <summary>
    /// classe permettant d'affecter le bon digitalisateur en fonction de la ConfigFile envoyé par le serveur
    /// </summary>
    /// <param name="configFile"> le string spécifique au digitalisateur </param>
    /// <returns>True si configuration appareil trouvée pour le type de pièces associés </returns>
    public bool config(string configFile) {

   //retourner le résultat false si non
        string model = SystemInfo.deviceModel.ToLower();
        // Stays false when no line fits, and then any values stored earlier in PlayerPrefs are
        // left in place.
        bool resultat = false;
        string[] lines = configFile.Split('\n');

        foreach (string line in lines)
        {
            var fields = line.Split(';');
            // Lines with fewer than five fields, blank ones included, are skipped.
            if (fields.Length >= 5)
            {
                // find the right configuration for the current device
                int screenWidth = 0;
                int screenHeight = 0;

                screenWidth = Screen.width;
                screenHeight = Screen.height;

                bool sizeMatches = false;
                // Together the two branches accept either orientation: the third field must equal
                // the larger screen dimension and the fourth the smaller. Example: a 1536 × 2048
                // screen matches a line holding 2048 then 1536 both in portrait and in landscape.
                // A non-integer in either field makes int.Parse throw.
                if (screenWidth > screenHeight)
                {
                    sizeMatches = (screenWidth == int.Parse(fields[2]) && screenHeight == int.Parse(fields[3]));
                }
                else
                {
                    sizeMatches = (screenWidth == int.Parse(fields[3]) && screenHeight == int.Parse(fields[2]));
                }

                // The device model is lowercased on both sides and only needs to appear somewhere
                // inside the fifth field; break keeps the first fitting line.
                if (fields[4].ToLower().Contains(model) && sizeMatches)
                { //retourne le resultat en lisant la ligne de la config file correspondant à l'appareil
                    Debug.Log("Detection Algorithm: found valid config for " + model + ", height " + float.Parse(fields[0]) + " width " + float.Parse(fields[1]));
                    PlayerPrefs.SetFloat("hauteur_pixel", float.Parse(fields[0]));
                    PlayerPrefs.SetFloat("largeur_pixel", float.Parse(fields[1]));
                    resultat = true;
                    break;
                }
            }
        }
        return resultat;
    }

    /// <summary>
    /// classe permettant d'affecter les nouvelles valeurs de configurations du digitalisateur (cas où l'appareil n'est pas reconnu)
    /// </summary>
    /// <param name="hauteur"> la nouvelle configuration en mm</param>
    /// <param name="largeur">la nouvelle configuration en mm</param>
    public void setConfig(float hauteur, float largeur) {
        // Writes the same keys that config writes, for devices no configuration line matches.
        PlayerPrefs.SetFloat("hauteur_pixel", hauteur);
        PlayerPrefs.SetFloat("largeur_pixel", largeur);
    }
}
