/*
 * Declares an empty class that holds no fields, properties or methods.
 */
using UnityEngine;
using TMPro;
using System.Security.Cryptography;



public class AndroidGetter
{

    

}
