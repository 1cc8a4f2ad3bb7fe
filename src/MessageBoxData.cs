/*
 * Carries a message box's body text, single-button flag and button captions; the OK and Cancel
 * constants are the values that result callbacks compare against.
 */
using System;
	        
public class MessageBoxData
{
    /// <summary>
    /// These values reach the result callback.
    /// </summary>
    public const int Cancel = 0;
    public const int OK = 1;

    public string body = string.Empty;
    public bool Single = false;
	public String OKString = "确定";
	public String CancelString = "取消";

    public MessageBoxData() { }

    public MessageBoxData( string mbody ) { body = mbody; }
    public MessageBoxData( string mbody, bool isSingle ) { body = mbody; Single = isSingle; }
}
