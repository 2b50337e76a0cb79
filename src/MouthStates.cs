/*
 * Lists nine mouth shapes numbered 0 to 8 in declaration order; with no access modifier the enum
 * is internal to its assembly.
 */
using Selbenix.Checkers;
using UnityEngine;

enum MouthStates
{
    #region Mouth states

    mouth_oval,         //0
    mouth_circle,       //1
    mouth_square,       //2
    mouth_rectangle,    //3
    mouth_diamond,      //4
    mouth_triangle,     //5
    mouth_pentagon,     //6
    mouth_hexagon,      //7
    mouth_happy,        //8

    #endregion
}
