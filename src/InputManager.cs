using UnityEngine;
using System.Collections.Generic;

public class InputManager : Singleton<InputManager>
{
	public enum ButtonMode
	{
		none,
		down,
		up,
	}
	
	public bool GetButton( string name, ButtonMode mode ) 
	{
		switch(mode)
		{
		case ButtonMode.none: return Input.GetButton(name) || (buttons.ContainsKey(name) && buttons[name]);
		
		// The assignment inside !( ) clears the virtual button, so a soft press counts once. It
		// writes buttons[name] even when the key is absent, which adds the key.
		case ButtonMode.down: return (Input.GetButtonDown(name) || (buttons.ContainsKey(name) && buttons[name])) && !(buttons[name] = false);
		case ButtonMode.up: return Input.GetButtonUp(name) || (buttons.ContainsKey(name) && buttons[name]);
		}
		return false;
	}
	
	public bool GetButton( string name ) 
	{
		return GetButton( name, ButtonMode.none );
	}
	public bool GetButtonDown( string name ) 
	{
		return GetButton( name, ButtonMode.down );
	}
	
	public bool GetButtonUp( string name ) 
	{
		return GetButton( name, ButtonMode.up );
	}
	
	/// <summary>
	/// Virtual button states set from outside, checked alongside Unity's Input.
	/// </summary>
	public Dictionary< string, bool > buttons = new Dictionary<string, bool>();
}
