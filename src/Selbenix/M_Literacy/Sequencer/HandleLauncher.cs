/*
 * Chooses at scene start between the real sequencer panel and the simulation panel. If
 * SequenceLauncher holds a sequence, the real panel is activated and given that sequence and its
 * progression; otherwise the simulation panel is activated and initialized. The unused panel is
 * destroyed, and so is the persistent launcher once its data has been read.
 */
namespace Selbenix.M_Literacy.Sequencer
{
    using Selbenix.M_Literacy.Sequencer.Simulation;
    using System;
    using UnityEngine;
    
    
    public class HandleLauncher : MonoBehaviour
    {
        
        [SerializeField()]
        private SequencerController _panelSequenceReal;
        
        [SerializeField()]
        private SimulationController _panelSequenceSimulation;
        
        protected SequencerController panelSequenceReal
        {
            get
            {
                return this._panelSequenceReal;
            }
        }
        
        protected SimulationController panelSequenceSimulation
        {
            get
            {
                return this._panelSequenceSimulation;
            }
        }
        
        protected virtual void Awake()
        {
            // Both values are read before the launcher is destroyed. They are static, and
            // destroying the instance lets a launcher in a later scene become the instance again,
            // since Unity compares destroyed objects equal to null.
            Sequence currentSequence = SequenceLauncher.currentSequence;
            Progression progression = SequenceLauncher.progression;
            SequenceLauncher.destroyGameObject();
            // A null sequence covers both cases: initLauncher was never called, or its lookup
            // found nothing. Either way the simulation panel is used.
            if (currentSequence != null)
            {
                UnityEngine.Object.Destroy(this.panelSequenceSimulation.gameObject);
                this.panelSequenceReal.gameObject.SetActive(true);
                this.panelSequenceReal.initController(currentSequence, progression);
            }
            else
            {
                UnityEngine.Object.Destroy(this.panelSequenceReal.gameObject);
                this.panelSequenceSimulation.gameObject.SetActive(true);
                this.panelSequenceSimulation.init();
            }
        }
    }
}
