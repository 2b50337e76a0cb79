/*
 * Base model holding the help threshold, feedback clips and a cache of WaitForSeconds objects.
 * InitModel rebuilds the cache, runs the subclass hook, then raises onInit, which the view listens
 * to. UpdateModel runs its hook, then raises onUpdate. WaitFor needs InitModel to have run first,
 * since the cache is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.Enigma
{
    public abstract class ActivityModel : MonoBehaviour
    {
        [SerializeField] private int _nbWrongAnswerToGetHelp = 3;

        [SerializeField] private AudioClip _goodAnswer;
        [SerializeField] private AudioClip _wrongAnswer;
        [SerializeField] private AudioClip _cleaner;

        private IDictionary<float, WaitForSeconds> waitDictionnary;

        public int NbWrongAnswerToGetHelp => _nbWrongAnswerToGetHelp;
        public AudioClip GoodAnswer => _goodAnswer; 
        public AudioClip WrongAnswer => _wrongAnswer; 
        public AudioClip Cleaner => _cleaner;

        public WaitForSeconds WaitFor(float sec)
        {
            // Lookup is by exact float key. A miss, such as the 5 seconds ShowTutoBubbles asks
            // for, returns a new WaitForSeconds that is not stored.
            if (!waitDictionnary.TryGetValue(sec, out WaitForSeconds w)) w = new WaitForSeconds(sec);
            return w;
        }

        public event Action onInit;
        public void InitModel()
        {
            waitDictionnary = new Dictionary<float, WaitForSeconds>();
            // Keys step by 0.1 from 0.1 up to about 2, giving roughly twenty cached waits.
            for (float i = 0.1f; i <= 2; i += 0.1f) waitDictionnary.Add(i, new WaitForSeconds(i));

            HookInitModel();
            onInit?.Invoke();
        }
        protected virtual void HookInitModel() { }

        public event Action onUpdate;
        public abstract bool IsActivityEnded { get; }
        public void UpdateModel()
        {
            HookUpdateModel();
            onUpdate?.Invoke();
        }
        protected virtual void HookUpdateModel() { }
    }
}
