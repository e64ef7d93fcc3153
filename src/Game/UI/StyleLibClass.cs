using UnityEngine;

namespace Assets.Scripts.Game.UI
{
    /// <summary>
    /// Empty component. It holds no state and does nothing at start or per frame.
    /// </summary>
    public class StyleLibClass : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
