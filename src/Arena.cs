/*
 * Holds the grid size in cells per side, read when robots are placed.
 */
using UnityEngine;

public class Arena : MonoBehaviour
{
    
    public static int lengthOfArena = 8;
}
