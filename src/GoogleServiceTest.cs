/*
 * Empty MonoBehaviourGUI subclass with no members of its own.
 */
using System;
using Prime31;
using UnityEngine;


[System.Serializable]
public class GoogleServiceTest : MonoBehaviourGUI
{

}
