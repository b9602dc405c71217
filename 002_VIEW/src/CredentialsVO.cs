/*
 * Plain data holder pairing a username with a password, with no behavior.
 */
using UnityEngine;

public class CredentialsVO
{

    public string username;
    public string password;
}
