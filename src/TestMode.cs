/*
 * Two test modes: developer or server.
 */
using UnityEngine;

public enum TestMode
{
    Developer,
    Server
}
