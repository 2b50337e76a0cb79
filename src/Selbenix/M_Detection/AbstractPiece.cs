/*
 * Models one physical piece recognised from three simultaneous touches. setPieceTouches stores the
 * touches with their finger ids, barycenter averages their positions, and isUpsideDown combines
 * the measured angle alpha with a subclass correction; subclasses supply colour, correction and
 * the ids treated as symmetrical.
 */
using Selbenix.M_Detection.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Detection
{
    public abstract class AbstractPiece
    {
        public int ptATouchID;
        public Touch ptATouch;
        public int ptBTouchID;
        public Touch ptBTouch;
        public int ptCTouchID;
        public Touch ptCTouch;
        public string id;
        public bool iso;
        public float alpha;

        public abstract Color color { get; }

        protected abstract HashSet<string> symmetricalPieces { get; }

        public abstract float correctionAngle { get; }

        public Vector2 barycenter
        {
            get { return (this.ptATouch.position + this.ptBTouch.position + this.ptCTouch.position) / 3.0f; }
        }

        public void setPieceTouches(Touch _touchA, Touch _touchB, Touch _touchC)
        {
            this.ptATouch = _touchA;
            this.ptATouchID = this.ptATouch.fingerId;

            this.ptBTouch = _touchB;
            this.ptBTouchID = this.ptBTouch.fingerId;

            this.ptCTouch = _touchC;
            this.ptCTouchID = this.ptCTouch.fingerId;
        }

        /// <summary>
        /// Shallow clone; Touch is a struct, so the stored touches are copied by value into the new
        /// piece.
        /// </summary>
        public AbstractPiece copy()
        {
            return (AbstractPiece)this.MemberwiseClone();
        }

        public bool isUpsideDown()
        {
            // Adding 360 before the modulo maps a negative sum into range: alpha -100 with
            // correction 0 gives 260.
            float upRotation = (this.alpha + this.correctionAngle + 360.0f) % 360.0f;

            // Upside down means strictly between 90 and 270 degrees (e.g. 150 or 260); ids in
            // symmetricalPieces never count as upside down.
            return this.symmetricalPieces.Contains( this.id ) == false && (upRotation < 270 && upRotation > 90);
        }
    }
}
