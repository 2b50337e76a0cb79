/*
 * Bridges raw touches to UI objects each frame: Update keeps the active touches, asks the analyser
 * chosen in Awake for pieces, and compares their ids with the previous frame. A newly seen id
 * triggers a UI raycast at the piece's barycenter, and every hit implementing IDetectionHandler
 * gets handlePieceRead and is remembered under that id; when the id disappears, those handlers get
 * handlePieceLeave and are forgotten. The two events expose each frame's touches and pieces.
 */
using Selbenix.M_Detection;
using Selbenix.Ralsavio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Assertions;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Selbenix.M_Detection.Core
{
	public class DetectionHandler : MonoBehaviour
	{
		private static DetectionHandler instance;

		private AbstractPieceAnalyse analyse;

		private List<Touch> realTouches;
		private List<AbstractPiece> detectedPieces;
		private List<AbstractPiece> detectedPiecesLastFrame;

		private PointerEventData pointerEventData;
		private List<RaycastResult> raycastResults;

	    public FirstPieceDetectedAnalytics FirstPieceDetectedAnalytics;
		private IDictionary<string, IList<IDetectionHandler>> handlersByPieceId;

		public event Action<List<AbstractPiece>> callbackGetDetectedPieces;
	    public event Action<List<Touch>> callbackUpdateTouches;

		private void Awake()
		{
			// Only the first instance initialises its state and claims the static instance.
			if ( instance == null )
			{
				instance = this;

				this.realTouches = new List<Touch> ();
				this.detectedPieces = new List<AbstractPiece>();
				this.detectedPiecesLastFrame = new List<AbstractPiece>();

				this.pointerEventData = new PointerEventData ( null );
				this.raycastResults = new List<RaycastResult> ();

				FirstPieceDetectedAnalytics = GetComponentInChildren<FirstPieceDetectedAnalytics>();

				// The product type must match one of these cases; otherwise analyse stays null and
				// the loop below throws.
				switch ( GameManager.productType )
				{
					case NorvovelProductType.Number:
						this.analyse = new NumberPieceAnalyse ();
						break;
					case NorvovelProductType.Letter:
					case NorvovelProductType.LetterLow:
					case NorvovelProductType.JalbeVel:
					case NorvovelProductType.MagicPhonics:
					case NorvovelProductType.ShapeTogether:
					case NorvovelProductType.KieneCijfers:
						this.analyse = new LetterPieceAnalyse ();
						break;
					case NorvovelProductType.Emotion:
					case NorvovelProductType.Animal:
						this.analyse = new ShapePieceAnalyse ();
						break;
				}

				this.handlersByPieceId = new Dictionary<string, IList<IDetectionHandler>> ();

				// Keys exist only for catalogue ids, so every detected piece id must come from
				// this catalogue; a duplicate id in it would make Add throw.
				foreach ( AbstractPiece piece in this.analyse.selbenixAvailablePieces )
				{
					this.handlersByPieceId.Add ( piece.id, new List<IDetectionHandler> () );
				}
			}
		}

		private void Update()
		{
			this.realTouches.Clear ();

			foreach (Touch touch in Input.touches)
			{
				// Ended and canceled touches are dropped so lifted fingers never form a piece.
				if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
				{
					this.realTouches.Add ( touch );
				}
			}

			if ( callbackUpdateTouches != null )
			{
				this.callbackUpdateTouches ( this.realTouches );
			}

            this.detectedPieces.Clear ();
            // Copied into this handler's own list because the analyser clears and reuses the list
            // it returns on the next call.
            this.detectedPieces.AddRange ( this.analyse.getDetectedPiecesFromRealTouches ( this.realTouches ) );

			if ( callbackGetDetectedPieces != null )
			{
				this.callbackGetDetectedPieces ( this.detectedPieces );
			}

			foreach ( AbstractPiece piece in this.detectedPieces )
			{
				// Presence is tracked by id only: a piece whose id was present last frame counts
				// as still there even if its touches changed, so read fires once per appearance.
				if ( this.detectedPiecesLastFrame.All ( p => !p.id.Equals ( piece.id ) ) )
				{
					pointerEventData.position = piece.barycenter;
					EventSystem.current.RaycastAll ( pointerEventData, this.raycastResults );

					foreach ( RaycastResult raycastResult in this.raycastResults )
					{
						IDetectionHandler handler = raycastResult.gameObject.GetComponent<IDetectionHandler>();
						if ( handler != null )
						{
							this.handlersByPieceId[piece.id].Add( handler );
							handler.handlePieceRead( piece );
						}
					}

				    if ( FirstPieceDetectedAnalytics != null )
				    {
				        FirstPieceDetectedAnalytics.readPiece ( piece );
				    }
				}
			}

			foreach (AbstractPiece piece in this.detectedPiecesLastFrame)
			{
				// A piece missing this frame notifies every handler registered when it appeared,
				// then the list is emptied so a later reappearance starts fresh.
				if ( this.detectedPieces.All ( p => !p.id.Equals ( piece.id ) ) )
				{
					foreach ( IDetectionHandler handler in this.handlersByPieceId[piece.id] )
					{
						handler.handlePieceLeave ( piece );
					}
					this.handlersByPieceId[piece.id].Clear ();
				}
			}

			// Saved after the leave pass so the next frame compares against exactly this frame's
			// pieces.
			this.detectedPiecesLastFrame.Clear ();
			this.detectedPiecesLastFrame.AddRange ( this.detectedPieces );
		}

		private void keepPiecesFromLastFrame()
		{
            
		}
	}
}
