/*
 * Toggle button that carries one grapheme-position flag. The simulation view ORs the flags of all
 * toggled buttons together.
 */
using UnityEngine;

namespace Selbenix.M_Literacy.Sequencer.Simulation
{
    public class BtnGraphemePosition : MonoBehaviour
    {
        [SerializeField] GraphemePositions _graphemePosition = GraphemePositions.None;
        public GraphemePositions graphemePosition { get { return _graphemePosition; } }

        public bool isClicked { get; private set; }

        void Awake()
        {
            // Every button starts unclicked, whatever its state was before.
            isClicked = false;
        }

        public void click() { isClicked = !isClicked; }
    }
}
