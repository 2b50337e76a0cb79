/*
 * Keeps one persistent LiteracyManager across scenes and exposes its Inspector-set LiteracyType
 * through a static property.
 */
using UnityEngine;

namespace Selbenix.M_Literacy
{
    public class LiteracyManager: MonoBehaviour 
    {
        #region public_static_properties
        /// <summary>
        /// Reads through instance, so it throws NullReferenceException if read before any manager
        /// has run Awake.
        /// </summary>
        public static LiteracyType literacyType
        {
            get { return instance.LiteracyType; }
        }
        #endregion

        #region private_static_property
        private static LiteracyManager instance;
        #endregion
        #region unity_properties
        [SerializeField]
        private LiteracyType LiteracyType;
        #endregion
        /// <summary>
        /// The first manager to wake becomes instance and survives scene loads; any later one
        /// destroys its whole GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }


    }
}
