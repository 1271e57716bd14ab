/*
 * Declares AdCallback, a delegate taking no arguments and returning nothing.
 */
using UnityEngine;

public delegate void AdCallback();
