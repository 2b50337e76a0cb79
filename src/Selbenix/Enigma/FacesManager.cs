/*
 * Serves pairs of face sprites per shape name. Start fills a dictionary that maps each shape name
 * to two faces. getFace then returns one of the faces returned least often for that shape, bumps
 * its count and loads its open-eye and closed-eye sprites. getFace relies on Start having run
 * first and on the shape name being one of the dictionary keys.
 */
using System.Collections.Generic;
using Selbenix.Enigma.Extensions;
using UnityEngine;
using System.Linq;

namespace Selbenix.Enigma
{
    public class FacesManager : MonoBehaviour
    {
        /// <summary>
        /// Keys are lower-case shape names, and each list holds the faces available for that shape
        /// together with their return counts.
        /// </summary>
        private Dictionary<string, List<Face>> facesDictionnary;
        // Start is called before the first frame update
        void Start()
        {
            initFacesDictionnary();
        }

        /// <summary>
        /// Finds the lowest numberApparition in the shape's list and lets the random extension pick
        /// among the faces with that count. With counts 2 and 1, the face at 1 is returned and its
        /// count rises to 2. An unknown shape makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public Face getFace(string _shape)
        {
            int minApparitions = facesDictionnary[_shape].Min(n => n.numberApparition);
            Face face = facesDictionnary[_shape].random(n => n.numberApparition == minApparitions);
            face.numberApparition++;
            assignSprites(face);
            return face;
        }
        /// <summary>
        /// Both sprites are requested at 500 by 500 through the Face sprite type, using the sprite
        /// names stored on the face.
        /// </summary>
        private void assignSprites(Face _face)
        {
            _face.spriteEyesOpen = Extensions.Activity.getSprite(Extensions.Activity.SpriteType.Face, _face.stringEyesOpen, new Vector2Int(500, 500));
            _face.spriteEyesClosed = Extensions.Activity.getSprite(Extensions.Activity.SpriteType.Face, _face.stringEyesClosed, new Vector2Int(500, 500));
        }
        private void initFacesDictionnary()
        {
            facesDictionnary = new Dictionary<string, List<Face>>{
            {"circle" , new List<Face>{ new Face(){ stringEyesOpen = "circle-papy1",stringEyesClosed = "circle-papy2",numberApparition = 0 }, new Face(){ stringEyesOpen = "circle-winterfat1",stringEyesClosed = "circle-winterfat2",numberApparition = 0 }}},
            {"diamond", new List<Face>{ new Face(){ stringEyesOpen = "diamond-girl1",stringEyesClosed = "diamond-girl2", numberApparition = 0 }, new Face(){ stringEyesOpen = "diamond-king1",stringEyesClosed = "diamond-king2", numberApparition = 0 }}},
            {"hexagon", new List<Face>{ new Face(){ stringEyesOpen = "hexagon-crooner1",stringEyesClosed = "hexagon-crooner2", numberApparition = 0 }, new Face(){ stringEyesOpen = "hexagon-singer1",stringEyesClosed = "hexagon-singer2", numberApparition = 0 }}},
            {"oval", new List<Face>{ new Face(){ stringEyesOpen = "oval-baby1",stringEyesClosed = "oval-baby2", numberApparition = 0 }, new Face(){ stringEyesOpen = "oval-man1",stringEyesClosed = "oval-man2", numberApparition = 0 }}},
            {"pentagon", new List<Face>{ new Face(){ stringEyesOpen = "pentagon-singer1",stringEyesClosed = "pentagon-singer2", numberApparition = 0 }, new Face(){ stringEyesOpen = "pentagon-king1",stringEyesClosed = "pentagon-king2", numberApparition = 0 }}},
            {"rectangle", new List<Face>{ new Face(){ stringEyesOpen = "rectangle-prince1",stringEyesClosed = "rectangle-prince2", numberApparition = 0 }, new Face(){ stringEyesOpen = "oval-man1",stringEyesClosed = "oval-man2", numberApparition = 0 }}},
            {"square", new List<Face>{ new Face(){ stringEyesOpen = "square-baby1",stringEyesClosed = "square-baby2", numberApparition = 0 }, new Face(){ stringEyesOpen = "square-boy1",stringEyesClosed = "square-boy2", numberApparition = 0 }}},
            {"triangle", new List<Face>{ new Face(){ stringEyesOpen = "triangle-oldman1",stringEyesClosed = "triangle-oldman2", numberApparition = 0 }, new Face(){ stringEyesOpen = "triangle-woman1",stringEyesClosed = "triangle-woman2", numberApparition = 0 }}}
        };
        }
    }
}
