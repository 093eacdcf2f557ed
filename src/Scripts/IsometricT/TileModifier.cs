/*
 * Applies a connected tile's modifier. Only DoubleScore changes anything: it sets the tile's score
 * to 2, which Connect then adds to the run's Score.
 */
using UnityEngine;

public class TileModifier : MonoBehaviour
{
    public enum Modifiers { None, DoubleScore, DoubleTime, HalfTime, Hidden }

    public static void ModifierBehavior(Modifiers mod, MoveTile tile)
    {
        switch (mod)
        {
            case Modifiers.DoubleScore:
                tile.score = 2;
                break;
            case Modifiers.DoubleTime:
               
                break;
            case Modifiers.HalfTime:
         
                break;
            case Modifiers.Hidden:

                break;
            default:
  
                break;
        }

    }
}
