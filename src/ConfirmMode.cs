/*
 * Confirm dialog modes are unnumbered, so choice, confirm and input are 0, 1, 2.
 */
using UnityEngine;

public enum ConfirmMode
{
	choice,
	confirm,
	input
}
