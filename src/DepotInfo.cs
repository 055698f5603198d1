/*
 * Encrypts a location string with a key and spreads the result over three car objects. SetLocation
 * and SetKey must run before Hide, and the key is stored on truck1's TruckInfo and read back from
 * there by Encrypt and Decript. Hide encrypts the location and splits the bytes across three
 * CarMixer components, and Decript joins them in the same order and decrypts them back to text.
 */
using UnityEngine;

public class DepotInfo : MonoBehaviour 
{
	private string Location;
	private string key;
	
	public GameObject coche1;
	public GameObject coche2;
	public GameObject coche3;
	public GameObject truck1;
	
	private int split;
	private int lenght;
	
	krptAES krpt = new krptAES();

	private string bucket;
	private string file;

	void Awake() {
		// Keeps the object across scene loads, so the stored slices and key survive a change of
		// scene.
		DontDestroyOnLoad(transform.gameObject);
	}

	// Use this for initialization
	void Start () 
	{
		krpt = new krptAES();
		
	}
	public void SetLocation(string loc)
	{
		Location = loc;
	}

	public void SetKey(string ky)
	{
		key = ky;
		truck1.GetComponent<TruckInfo>().truckName = ky;
	}
	public void Hide()
	{
		byte[] bayte = Encrypt();
		Split(bayte);
	}
	
	public byte[] Encrypt()
	{	
		krptAES krpt = new krptAES();
		string toHide = Location;
		key = truck1.GetComponent<TruckInfo>().truckName;
		byte[] out1 = krpt.AES_Encrypt(krpt.GetBytes(toHide), krpt.GetBytes(key));
		byte[] resultado = krpt.AES_Decrypt(out1, krpt.GetBytes(key));
		
	
		return out1;
	}

	public void Split(byte[] b)
	{
		lenght = b.Length;
		// Example: 32 bytes give split 10 and remainder 2, so the slices hold 10, 10 and 12 bytes,
		// with the leftover always going to the third.
		split = lenght / 3;
		int remainder = lenght % 3;
		byte[] a1 = new byte[split];
		byte[] a2 = new byte[split];
		byte[] a3 = new byte[split + remainder];

		int index = 0;
		for (int i=0; i<split; i++) 
		{
			a1[i] = b[index];
			index++;
		}
		for (int i=0; i<split; i++) 
		{
			a2[i] = b[index];
			index++;
		}
		for (int i=0; i<split+remainder; i++) 
		{
			a3[i] = b[index];
			index++;
		}

	
		coche1.GetComponent<CarMixer>().carName = a1;
		coche2.GetComponent<CarMixer>().carName = a2;
		coche3.GetComponent<CarMixer>().carName = a3;
	}
	
	public string Decript()
	{
		krptAES krpt = new krptAES();
		key = truck1.GetComponent<TruckInfo>().truckName;
		byte[] ch1 = coche1.GetComponent<CarMixer>().carName;
		byte[] ch2 = coche2.GetComponent<CarMixer>().carName;
		byte[] ch3 = coche3.GetComponent<CarMixer>().carName;

		// Rebuilds the bytes in the same a1, a2, a3 order that Split used, so decryption sees the
		// original sequence.
		byte[] reencrypt = new byte[ch1.Length + ch2.Length + ch3.Length];
		ch1.CopyTo(reencrypt, 0);
		ch2.CopyTo(reencrypt, ch1.Length);
		ch3.CopyTo(reencrypt, ch2.Length + ch1.Length);


		byte[] toDecrypt = krpt.AES_Decrypt(reencrypt, krpt.GetBytes(key));
		return krpt.GetString(toDecrypt);
	
	}
	
}
