/*
 * On tap, maps the numeric object name to a letter key, calls the grandparent controller's
 * LetterTap and plays a click.
 */
using UnityEngine;
using CrossPromo;
using Beldero.Utils;

public class Alphabet_Navigation_Letter : MonoBehaviour
{
    void OnMouseUpAsButtonMT()
    {
        transform.parent.parent.GetComponent<Alphabet_Navigation_Controller>().LetterTap(Alphabets.instance.GetLetterBuyKey(int.Parse(name)));
        Audio.PlaySound("Click");
    }
}
