/*
 * Converts a string to and from a reversible text form. Encode packs its UTF-8 bytes into 6-bit
 * values, each offset by 60, and Decode removes the offset and regroups every four values into
 * three bytes. The methods share no state.
 */
using System;
using System.Collections;
using System.Text;

public class MD5Code
{

	public static string Decode(string source)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(source);
		
		
		// Four encoded characters give three bytes, so 8 characters give 6.
		byte[] result = new byte[(int)(bytes.Length * 3 / 4)];
		
		for(int i=0;i<bytes.Length;i++)
		{
			// Removes the offset of 60 that Encode adds.
			bytes[i] = (byte)(bytes[i]-60);
		}
		
		for(int i=0;i<(int)(bytes.Length / 4);i++)
		{
			
			result[i*3] = (byte)( (byte)(bytes[i*4] << 2) + (byte)(bytes[i*4+1] >> 4) );
			result[i*3+1] = (byte)((byte)(bytes[i*4+1] << 4) + (byte)(bytes[i*4+2] >> 2));
			result[i*3+2] = (byte)((byte)(bytes[i*4+2] << 6) + bytes[i*4+3]);
			
		}
		
		if(result.Length % 3 == 2)
		{
			result[result.Length-2] =(byte)( (byte)(bytes[bytes.Length-3] << 2) + (byte)(bytes[bytes.Length-2] >> 4));
			result[result.Length-1] = (byte)((byte)(bytes[bytes.Length-2] << 4) + (byte)(bytes[bytes.Length-1] >> 2));
		}
		else if(result.Length % 3 == 1)
		{
			result[result.Length-1] = (byte)((byte)(bytes[bytes.Length-2] << 2) + (byte)(bytes[bytes.Length-1] >> 4));
		}
		
		return Encoding.UTF8.GetString(result);
	}
	
	
	public static string Encode(string source)
	{
		
		
		byte[] bytes = Encoding.UTF8.GetBytes(source);
		
		byte[] result;
		// Three bytes give four 6-bit values, and any remainder needs one more slot, so 4 bytes
		// give 6.
		if(bytes.Length % 3 == 0)
			result = new byte[(int)(bytes.Length * 4 / 3)];
		else
			result = new byte[(int)(bytes.Length * 4 / 3) + 1];
		
		byte[] Convert =  new byte[1];
		
		
		
		BitArray baInit = new BitArray(bytes);
		
		BitArray baCatch = new BitArray(6);
		
		BitArray baMixture = new BitArray(baInit.Length);
		
		// BitArray stores each byte least-significant bit first, so each byte is reversed to read
		// the bits in order.
		for(int i=0;i<(int)(baInit.Length/8);i++)
		{
			for (int j = 7; j >= 0; j--)
			{ 
				baMixture[i*8+j] = baInit[i*8+7-j];
			}
		}
		
		
		for(int i=0;i<(int)(baInit.Length/6);i++)
		{
			for (int j = 0; j < 6; j ++)
			{ 
				// Reversing the bits makes the group's first bit the high bit, so CopyTo yields a
				// value from 0 to 63.
				baCatch[5-j] = baMixture[i*6+j];
			}
			
			baCatch.CopyTo(Convert,0);
			
			result[i] = Convert[0];
		}
		
		if(bytes.Length % 3 == 1)
		{
			// The group loop skips the last byte's low bits, so they are placed at the top of a
			// 6-bit value.
			result[result.Length-1] = (byte)((byte)(bytes[bytes.Length-1] << 6) >> 2); 
		}
		else if(bytes.Length % 3 == 2)
		{
			result[result.Length-1] = (byte)((byte)(bytes[bytes.Length-1] << 4) >> 2); 
		}
		
		for(int i=0;i<result.Length;i++)
		{
			// Adding 60 keeps every value between 60 and 123, so each becomes one ASCII character.
			result[i] = (byte)(result[i]+60);
		}
		
		return Encoding.UTF8.GetString(result);

	}
}
