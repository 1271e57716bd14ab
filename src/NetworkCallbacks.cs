/*
 * Callback delegates taking zero, one or two typed values and returning nothing.
 */
using UnityEngine;

public delegate void apicallback();
public delegate void apicallback<T>(T value);
public delegate void apicallback<T, K>(T value, K value2);
