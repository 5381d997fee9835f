/*
 * Declares NdPlatformWrapper as an empty class with no fields or methods.
 */
using System.Security.Cryptography;
using UnityEngine;

public class NdPlatformWrapper
{
}
