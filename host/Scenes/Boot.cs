// The boot scenes: the start scene that picks the retina begin scene or the other, and the begin
// scenes holding the kept client with its Crystal component, which the other scenes make where they
// are started on their own.
using UnityEngine;

public static class BootScene
{
	public static void Start()
	{
		Make.Object<SN_RetinaOrNot>("SN_RetinaOrNot");
	}

	public static void Begin(bool retina)
	{
		Make.Camera();
		Client();
		Make.Object<Mivolor_Begin>("Mivolor_Begin").retina = retina;
	}

	// the client, as the begin scene makes it, where none is kept from an earlier scene; null where one is
	public static Mivolor_Client Client()
	{
		if (Mivolor_Client.instance != null) return null;
		GameObject client = Make.Object("Mivolor_Client");
		client.AddComponent<CrystalUnityBasic>();
		return client.AddComponent<Mivolor_Client>();
	}
}
