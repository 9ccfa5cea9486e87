/*
 * Unity component exposing a card's number and type, set in the Inspector, read-only, plus a
 * selectable flag that starts true.
 */
using UnityEngine;

public class Carte : MonoBehaviour {
    [SerializeField] private int numcarte;
    [SerializeField] private string typecarte;

    private bool isSelectable = true;

    public int Numcarte { get { return this.numcarte; } }

    public string Typecarte { get { return this.typecarte; } }

    public bool IsSelectable { get { return isSelectable; } set { isSelectable = value; } }
}
