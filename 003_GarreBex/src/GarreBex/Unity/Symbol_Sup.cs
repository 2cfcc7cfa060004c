/*
 * On Start, replaces the text of this object's Text component once with what Symbol_Sub.Sub
 * returns for it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarreBex.Unity
{
    public class Symbol_Sup : MonoBehaviour
    {
        private void Start()
        {
            gameObject.GetComponent<Text>().text = Symbol_Sub.Sub(gameObject.GetComponent<Text>().text);
        }
    }
}
