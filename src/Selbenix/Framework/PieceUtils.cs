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

		public static GameObject PutImage(Transform parent, Vector2 pos, string imageId, Vector3 scale)
		{
			var cam = Object.FindObjectOfType<Camera>();
			var posOnScreen = cam.ScreenToWorldPoint (pos);
			GameObject gm = (GameObject) GameObject.Instantiate(Resources.Load("Image"), posOnScreen, Quaternion.identity);
			gm.transform.parent = parent;
			gm.transform.localPosition = new Vector3(gm.transform.localPosition.x, gm.transform.localPosition.y, -2f);
			gm.transform.localScale = scale;
			return gm;
		
		}

		public static List<Piece> RotatePiece(List<Piece> pieces)
		{
			if (GameManager.productType != NorvovelProductType.Number) {
				return pieces;
			}

			List<Piece> newPiece = new List<Piece>();
			foreach(Piece ps in pieces)
			{
				Piece r = null;
				var angle = (int)ps.alpha<0?(int)ps.alpha+360 : (int)ps.alpha;
				if (angle>90&&angle<270) {
					r = Rotate180 (ps);
				} else {
					r = ps;
				}
				if(r!=null)
				{
					newPiece.Add(r);
				}
			}
			return newPiece;
		}

		static Piece Rotate180(Piece pOrig)
		{
			Piece npoint = new PieceNumber ();
			npoint.id = pOrig.id;
			npoint.alpha = pOrig.alpha;
			npoint.beta = pOrig.beta;
			npoint.dBase = pOrig.dBase;
			npoint.invers = pOrig.invers;
			npoint.ptANumber = pOrig.ptANumber;
			npoint.ptBNumber = pOrig.ptBNumber;
			npoint.ptCNumber = pOrig.ptCNumber;
			npoint.rho = pOrig.rho;
			npoint.theta = pOrig.theta;
			if (pOrig.id == 6 || pOrig.id == 9) {
				npoint.id = pOrig.id == 6 ? 9 : 6;
			}
			return npoint;
		}
	}
}
