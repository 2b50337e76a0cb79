/*
 * Turns the pieces found by the sibling PieceDetector into enter and leave events for one UI area.
 * In each frame with at least three touches, it raycasts every touch through a scene
 * GraphicRaycaster and keeps the finger ids that land on this component's own GameObject. When at
 * least two touches hit the area, or the area is marked as covering the whole screen, it asks
 * PieceDetector for pieces and rotates them for the screen orientation. It then picks the first
 * piece with two or more contact fingers inside the area and compares it with last frame's piece
 * to decide which events fire.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Selbenix.Framework;

/// <summary>
/// Serializable so listeners receiving the Piece can be wired in the Unity inspector.
/// </summary>
[System.Serializable]
public class ZoneReadingEvent : UnityEvent<Piece>
{

}

/// <summary>
/// Image gives the GameObject a Graphic the GraphicRaycaster can hit, and PieceDetector supplies
/// the candidate pieces; Unity adds both when this component is added.
/// </summary>
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(PieceDetector))]

public class AreaReadingPieces : MonoBehaviour
{
    /// <summary>
    /// La pièce que l'on est en train de lire
    /// </summary>
    private Piece m_lastpieceRead;

    /// <summary>
    /// When true, pieces are looked up in every frame regardless of how many touches hit the area.
    /// </summary>
    public bool m_isAllScreen;

    private UnityEngine.UI.GraphicRaycaster[] graphicRaycasters;

    private GraphicRaycaster m_graphicRaycaster;
    private PointerEventData m_PointerEventData;
    private List<RaycastResult> m_raycastResults;
    
    /// <summary>
    /// Nombre d'input dectecté dans la zone
    /// </summary>
    private int m_numberOfInputInTheArea;
    /// <summary>
    /// La pièce qui est en train d'être lu
    /// </summary>
    private Piece m_currentPieceRead;

    /// <summary>
    /// Distinct finger ids whose raycast hit this area; it is rebuilt only in frames with at least
    /// three touches, so in other frames it keeps the previous ids.
    /// </summary>
    private List<int> m_fingerIds;

    /// <summary>
    /// Action appellée quand on entre dans une des pièces
    /// </summary>
    public ZoneReadingEvent OnPieceRead = new ZoneReadingEvent();

    /// <summary>
    /// Action appellée quand on sort d'une des pièces
    /// </summary>
    public ZoneReadingEvent OnPieceLeave = new ZoneReadingEvent();

    /// <summary>
    /// Plain C# event fired right after OnPieceRead with the same piece, for code that subscribes
    /// from script.
    /// </summary>
    public event Action<Piece> onPieceRead;

    public PieceDetector pieceDetector { get; private set; }

    private void Start()
    {
        pieceDetector = GetComponent<PieceDetector>();

        if (pieceDetector == null)
        {
            Debug.LogError("No PieceDetector.cs detected on the gameobject");
        }

        m_fingerIds = new List<int>();
    }

    void Update()
    {
        if (Input.touchSupported)
        {
            // Both are reset every frame, so a piece counts as present only if it is found again
            // in this frame.
            m_currentPieceRead = null;
            m_numberOfInputInTheArea = 0;

            // Below three touches no raycast runs and the area count stays 0.
            if (Input.touchCount >= 3)
            {
                // Detection algo optimisation ( changing GraphicRaycaster at each frame breaks the performance )

                graphicRaycasters = FindObjectsOfType<GraphicRaycaster>();

                // The loop keeps the last raycaster in the array whose GameObject isn't tagged
                // GodTag, and that one is used for all touches of this frame.
                foreach (GraphicRaycaster graphic in graphicRaycasters)
                {
                    if (!graphic.gameObject.tag.Equals("GodTag"))
                    {
                        m_graphicRaycaster = graphic;
                    }
                }

                m_PointerEventData = new PointerEventData(null);

                m_fingerIds.Clear();

                for (int i = 0; i < Input.touchCount; i++)
                {
                    m_PointerEventData.position = Input.GetTouch(i).position;
                    // A fresh result list per touch, so hits from one touch are never counted for
                    // another.
                    m_raycastResults = new List<RaycastResult>();
                    m_graphicRaycaster.Raycast(m_PointerEventData, m_raycastResults);

                    for (int j = 0; j < m_raycastResults.Count; j++)
                    {
                        // Only hits on this very component count, so other areas with their own
                        // AreaReadingPieces don't share touches. Each matching hit raises the
                        // count, while each finger id is stored only once.
                        if (m_raycastResults[j].gameObject.GetComponent<AreaReadingPieces>() != null)
                        {
                            if (m_raycastResults[j].gameObject.GetComponent<AreaReadingPieces>() == this)
                            {
                                m_numberOfInputInTheArea++;
                                if (m_fingerIds.IndexOf(Input.GetTouch(i).fingerId) < 0)
                                {
                                    m_fingerIds.Add(Input.GetTouch(i).fingerId);
                                }
                            }

                        }
                    }
                }
            }

            // We have to have at least 2 touches in the area.
            if (m_numberOfInputInTheArea >= 2 || m_isAllScreen)
            {
                // We get the pieces that have just been read by the PieceDetector.
                List<Piece> pieceList = gameObject.GetComponent<PieceDetector>().GetFoundPieces();
                //We rotate the pieces depending of the orientation of the screen
                pieceList = PieceUtils.RotatePiece(pieceList);
                // We get the read piece.
                m_currentPieceRead = DetectPiece(pieceList);
                // If the piece is null it means that no pieces have been read.
                if (m_currentPieceRead == null)
                {
                    // A leave fires only on the change from a piece to none, and the null argument
                    // means listeners aren't told which piece left.
                    if (m_lastpieceRead != null)
                    {
                        // We trigger the piece leave action if we used to have a piece but not this frame.
                        OnPieceLeave.Invoke(null);
                        m_lastpieceRead = m_currentPieceRead;
                    }

                }
                else if (m_lastpieceRead == null)
                {
                    // If we were not touching anything and we are now touching something, we trigger the action.

                    OnPieceRead.Invoke(m_currentPieceRead);

                    // The null check skips the call when nothing has subscribed, since invoking a
                    // null delegate would throw.
                    if (onPieceRead != null)
                    {
                        onPieceRead(m_currentPieceRead);
                    }

                    m_lastpieceRead = m_currentPieceRead;
                }
                else if (m_lastpieceRead.id != m_currentPieceRead.id)
                {
                    // If we were touching something else we trigger the action.
                    OnPieceRead.Invoke(m_currentPieceRead);

                    if (onPieceRead != null)
                    {
                        onPieceRead(m_currentPieceRead);
                    }

                    // Pieces are compared by id, so the same piece staying down fires nothing
                    // more, while switching straight to another piece fires a new read with no
                    // leave in between.
                    m_lastpieceRead = m_currentPieceRead;
                }
            }
            else if (m_numberOfInputInTheArea == 0)
            {
                // Reached only when no touch hits the area. With three or more touches on screen
                // but exactly one in the area, neither branch runs and the previous piece stays
                // current; with fewer than three touches the count is 0, so a held piece gets its
                // leave here.
                if (m_lastpieceRead != null && m_currentPieceRead == null)
                {
                    // If we are not touching anything this frame after touching something, we remove the touched element.
                    OnPieceLeave.Invoke(null);
                    m_lastpieceRead = m_currentPieceRead;
                }
            }
        }
    }

    private Piece DetectPiece(List<Piece> pieces)
    {
        // Letter-type products match on the letter contact points; every other product type uses
        // the number contact points.
        switch (GameManager.productType)
        {
            case NorvovelProductType.Letter:
            case NorvovelProductType.LetterLow:
            case NorvovelProductType.JalbeVel:
            case NorvovelProductType.MagicPhonics:
            case NorvovelProductType.ShapeTogether:
                return DetectPieceLetters(pieces);
            default:
                return DetectPieceNumbers(pieces);
        }
    }

    /// <summary>
    /// Cette méthode vérifie si au moins deux des points actuellement touchés dans la zone sont des points de références
    /// d'une pièce digitale du tableau. Retourne cette pièce.
    /// </summary>
    /// <param name="pieces">Les pièces détectées</param>
    /// <returns>La pièce lue ou null</returns>
    private Piece DetectPieceNumbers(List<Piece> pieces)
    {
        int fingerFoundCounter;
        // Counts how many of a piece's three contact fingers are among this area's finger ids and
        // returns the first piece that reaches two, in PieceDetector's list order. Example: a
        // piece on fingers 3, 5 and 7 with area ids [5, 7, 9] scores 2 and is returned; with [7,
        // 9] it scores 1 and the next piece is tried.
        foreach (Piece p in pieces)
        {
            fingerFoundCounter = 0;

            for (int fingerIndex = 0; fingerIndex < m_fingerIds.Count; fingerIndex++)
            {
                if (p.ptANumber.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptBNumber.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptCNumber.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
            }

            // Two of three is enough, so a piece still counts when one of its contacts falls
            // outside the area.
            if (fingerFoundCounter >= 2)
            {
                return p;
            }
        }

        // No piece with two fingers in the area gives null, which Update treats as no piece read.
        return null;
    }

    /// <summary>
    /// Same two-of-three rule, but it reads the Touch fields of the letter contact points directly
    /// rather than through a Contact.
    /// </summary>
    private Piece DetectPieceLetters(List<Piece> pieces)
    {
        int fingerFoundCounter;
        foreach (Piece p in pieces)
        {
            fingerFoundCounter = 0;

            for (int fingerIndex = 0; fingerIndex < m_fingerIds.Count; fingerIndex++)
            {
                if (p.ptALetter.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
                if (p.ptBLetter.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
                if (p.ptCLetter.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
            }

            if (fingerFoundCounter >= 2)
            {
                return p;
            }
        }

        return null;
    }

    private Piece DetectPieceShapes(List<Piece> pieces)
    {
        int fingerFoundCounter;
        foreach (Piece p in pieces)
        {
            fingerFoundCounter = 0;

            for (int fingerIndex = 0; fingerIndex < m_fingerIds.Count; fingerIndex++)
            {
                if (p.ptAShape.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptAShape.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptAShape.t.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
            }

            if (fingerFoundCounter >= 2)
            {
                return p;
            }
        }

        return null;
    }

    private Piece DetectPieceAnimals(List<Piece> pieces)
    {
        int fingerFoundCounter;
        foreach (Piece p in pieces)
        {
            fingerFoundCounter = 0;

            for (int fingerIndex = 0; fingerIndex < m_fingerIds.Count; fingerIndex++)
            {
                if (p.ptAAnimal.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptAAnimal.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }

                if (p.ptAAnimal.fingerId == m_fingerIds[fingerIndex])
                {
                    fingerFoundCounter++;
                }
            }

            if (fingerFoundCounter >= 2)
            {
                return p;
            }
        }

        return null;
    }
}
