/*
 * Static helpers that place image prefabs at touch positions and, in Number mode only, turn
 * upside-down pieces upright.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Selbenix.Framework {

	public class PieceUtils 
	{
		public static List<GameObject> DisplayImageOnTouch(List<Touch> touches, Transform parent, string imageId, Vector3 scale) 
		{
			List<GameObject> objectList = new List<GameObject>();
			foreach (Touch t in touches) 
			{
				objectList.Add (PutImage(parent, t.position, imageId, scale));
			}
			return objectList;
		}

		/// <summary>
		/// Converts the screen position with the first Camera returned by FindObjectOfType,
		/// instantiates the "Image" resource there, parents it, then forces local z to -2 and
		/// applies the given local scale.
		/// </summary>
		public static GameObject PutImage(Transform parent, Vector2 pos, string imageId, Vector3 scale)
		{
			var cam = Object.FindObjectOfType<Camera>();
			var posOnScreen = cam.ScreenToWorldPoint (pos);
			GameObject image = (GameObject) GameObject.Instantiate(Resources.Load("Image"), posOnScreen, Quaternion.identity);
			image.transform.parent = parent;
			image.transform.localPosition = new Vector3(image.transform.localPosition.x, image.transform.localPosition.y, -2f);
			image.transform.localScale = scale;
			return image;
		
		}

		public static List<Piece> RotatePiece(List<Piece> pieces)
		{
			// Every other product type gets the input list back unchanged.
			if (GameManager.productType != NorvovelProductType.Number) {
				return pieces;
			}

			List<Piece> uprightPieces = new List<Piece>();
			foreach(Piece piece in pieces)
			{
				Piece uprightPiece = null;
				// alpha is truncated to int and moved into [0, 360): -45.7 becomes -45, then 315,
				// which is kept; 135 lies strictly between 90 and 270 and is flipped.
				var angle = (int)piece.alpha<0?(int)piece.alpha+360 : (int)piece.alpha;
				if (angle>90&&angle<270) {
					uprightPiece = Rotate180 (piece);
				} else {
					uprightPiece = piece;
				}
				if(uprightPiece!=null)
				{
					uprightPieces.Add(uprightPiece);
				}
			}
			return uprightPieces;
		}

		/// <summary>
		/// Copies the fields into a new PieceNumber without changing alpha; only ids 6 and 9
		/// change, so a 6 read upside down becomes 9.
		/// </summary>
		static Piece Rotate180(Piece original)
		{
			Piece rotatedPiece = new PieceNumber ();
			rotatedPiece.id = original.id;
			rotatedPiece.alpha = original.alpha;
			rotatedPiece.beta = original.beta;
			rotatedPiece.dBase = original.dBase;
			rotatedPiece.invers = original.invers;
			rotatedPiece.ptANumber = original.ptANumber;
			rotatedPiece.ptBNumber = original.ptBNumber;
			rotatedPiece.ptCNumber = original.ptCNumber;
			rotatedPiece.rho = original.rho;
			rotatedPiece.theta = original.theta;
			if (original.id == 6 || original.id == 9) {
				rotatedPiece.id = original.id == 6 ? 9 : 6;
			}
			return rotatedPiece;
		}
	}
}
