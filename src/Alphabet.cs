/*
 * A component that stores one AlphabetNum string and has no behaviour of its own.
 */
using UnityEngine;


public class Alphabet : MonoBehaviour {



    public string AlphabetNum { get; set; }
}
