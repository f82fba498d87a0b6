/*
 * Component that holds one editor-assigned Transform reference named output.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public Transform output;
}
