/*
 * Converts stored strings to text and back. decode reads Base64, takes the bytes as UTF-8 and XORs
 * each character with the repeating key; encode runs those steps in reverse.
 */
using UnityEngine;
using System;
using System.Text;
public class EncryptManager
{
	public const string KEY="Hroqko";
	private static EncryptManager instance;

	public static EncryptManager getInstance(){
		if(instance==null){
			instance=new EncryptManager();
		}
		return instance;
	}

	public string decode(string text){
		Byte[] bytes =Convert.FromBase64String(text);
		return xorMessage(Encoding.UTF8.GetString(bytes));
	}
	public string encode(string text){
		Byte[] bytes =Encoding.UTF8.GetBytes(xorMessage(text));
		return Convert.ToBase64String(bytes);
	}

	/// <summary>
	/// XOR with key character i%6 is its own inverse, so this one routine serves both directions.
	/// Any exception yields null.
	/// </summary>
	private string xorMessage(string message){
		try{
			if(message==null)
				return null;

			char[] keys = KEY.ToCharArray();
			char[] mesgs = message.ToCharArray();
			int ml= mesgs.Length;
			int kl=keys.Length;
			char[] newmsgs = new char[ml];
			for(int i=0;i<ml;i++){
				newmsgs[i]=(char)(mesgs[i]^keys[i%kl]);
			}
			return new string(newmsgs);
		}
		catch(Exception){
			return null;
		}
	}
}
