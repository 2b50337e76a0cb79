/*
 * Geometry helpers for piece detection: scaling points by the device pixel dimensions, midpoints,
 * a folded angle between two directions, and a piece's orientation. The AbstractPiece overload of
 * getAlpha picks the two touches closest together, orders them left to right, and passes them with
 * the third touch to the point overload.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selbenix.M_Detection.Core
{
    public static class DetectionUtility
    {
        /// <summary>
        /// Scales each axis by DetectionManager.globalPixelDimensions, so detection must be
        /// initialised first; with the (-1,-1) unknown value the point is simply negated.
        /// </summary>
        public static Vector2 getPointDimensionsInMm(this Vector2 _pt)
        {
            return new Vector2()
            {
                x = _pt.x * DetectionManager.globalPixelDimensions.x,
                y = _pt.y * DetectionManager.globalPixelDimensions.y
            };
        }

        public static Vector2 getCenter(Vector2 _pt1, Vector2 _pt2)
        {
            return (_pt1 + _pt2) / 2.0f;
        }

        public static float getTheta(Vector2 _ptCenter, Vector2 _ptB, Vector2 _ptSatellite)
        {
            //http://stackoverflow.com/questions/10539315/c-sharp-calculating-the-angle-of-rotation

            float ySatelliteDiff = _ptSatellite.y - _ptCenter.y;
            float xSatelliteDiff = _ptSatellite.x - _ptCenter.x;

            float yTopDiff = _ptB.y - _ptCenter.y;
            float xTopDiff = _ptB.x - _ptCenter.x;

            // Difference between the directions from the center to the satellite and to B.
            // Example: center (0,0), B (1,0), satellite (0,1) gives π/2, i.e. 90 degrees.
            float theta = Mathf.Atan2(ySatelliteDiff, xSatelliteDiff) - Mathf.Atan2(yTopDiff, xTopDiff);
            while (theta < 0) theta += Mathf.PI;
            if (theta > Mathf.PI) theta -= Mathf.PI;

            return theta * Mathf.Rad2Deg;
        }

        public static float getAlpha(Vector2 _ptA, Vector2 _ptB, Vector2 _ptC)
        {
            Vector2 midAB = DetectionUtility.getCenter(_ptA, _ptB);

            // Slope and intercept of the line through A and B; which side of it C lies on decides
            // which end of AB the angle points to.
            float a = (_ptA.y - _ptB.y) / (_ptA.x - _ptB.x);
            float b = _ptA.y - a * _ptA.x;

            // Example: A (0,0), B (2,0): C (1,1) is above, so the angle runs from midpoint (1,0)
            // to B, 0 degrees; C (1,-1) is below, A and B swap, giving 180.
            if (_ptC.y < a * _ptC.x + b)
            {
                Vector2 tmp = _ptA;
                _ptA = _ptB;
                _ptB = tmp;
            }

            float dy = (_ptB.y - midAB.y);
            float dx = (_ptB.x - midAB.x);

            return Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
        }

		public static float getAlpha ( AbstractPiece _piece )
		{
			float distanceAB = Vector2.Distance ( _piece.ptATouch.position, _piece.ptBTouch.position );
			float distanceAC = Vector2.Distance ( _piece.ptATouch.position, _piece.ptCTouch.position );
			float distanceBC = Vector2.Distance ( _piece.ptBTouch.position, _piece.ptCTouch.position );

			Vector2 ptA = Vector2.zero;
			Vector2 ptB = Vector2.zero;
			Vector2 ptC = Vector2.zero;

			// The pair with the strictly shortest distance becomes ptA and ptB, leftmost first,
			// and the remaining touch is ptC; if two distances tie for shortest, no branch runs
			// and all three points stay zero.
			if ( distanceAB < distanceAC && distanceAB < distanceBC )
			{
				if ( _piece.ptATouch.position.x < _piece.ptBTouch.position.x )
				{
					ptA = new Vector2 ( _piece.ptATouch.position.x, _piece.ptATouch.position.y );
					ptB = new Vector2 ( _piece.ptBTouch.position.x, _piece.ptBTouch.position.y );
				}
				else
				{
					ptA = new Vector2 ( _piece.ptBTouch.position.x, _piece.ptBTouch.position.y );
					ptB = new Vector2 ( _piece.ptATouch.position.x, _piece.ptATouch.position.y );
				}
				ptC = new Vector2 ( _piece.ptCTouch.position.x, _piece.ptCTouch.position.y );
			}
			else if ( distanceAC < distanceAB && distanceAC < distanceBC )
			{
				if ( _piece.ptATouch.position.x < _piece.ptCTouch.position.x )
				{
					ptA = new Vector2 ( _piece.ptATouch.position.x, _piece.ptATouch.position.y );
					ptB = new Vector2 ( _piece.ptCTouch.position.x, _piece.ptCTouch.position.y );
				}
				else
				{
					ptA = new Vector2 ( _piece.ptCTouch.position.x, _piece.ptCTouch.position.y );
					ptB = new Vector2 ( _piece.ptATouch.position.x, _piece.ptATouch.position.y );
				}
				ptC = new Vector2 ( _piece.ptBTouch.position.x, _piece.ptBTouch.position.y );
			}
			else if ( distanceBC < distanceAB && distanceBC < distanceAC )
			{
				if ( _piece.ptBTouch.position.x < _piece.ptCTouch.position.x )
				{
					ptA = new Vector2 ( _piece.ptBTouch.position.x, _piece.ptBTouch.position.y );
					ptB = new Vector2 ( _piece.ptCTouch.position.x, _piece.ptCTouch.position.y );
				}
				else
				{
					ptA = new Vector2 ( _piece.ptCTouch.position.x, _piece.ptCTouch.position.y );
					ptB = new Vector2 ( _piece.ptBTouch.position.x, _piece.ptBTouch.position.y );
				}
				ptC = new Vector2 ( _piece.ptATouch.position.x, _piece.ptATouch.position.y );
			}

            return getAlpha(ptA, ptB, ptC);
		}
    }
}
