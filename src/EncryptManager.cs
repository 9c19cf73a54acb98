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
		Byte[] toEncodeAsBytes =System.Convert.FromBase64String(text);
		string code=xorMessage(System.Text.Encoding.UTF8.GetString(toEncodeAsBytes));
		return code;
	}
	public string encode(string text){
		Byte[] toEncodeAsBytes =System.Text.ASCIIEncoding.UTF8.GetBytes(this.xorMessage(text));
		var code=System.Convert.ToBase64String(toEncodeAsBytes);
		return code;
	}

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
			mesgs=null;
			keys=null;
			return new string(newmsgs);
		}
		catch(Exception){
			return null;
		}
	}
}
