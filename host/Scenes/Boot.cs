// The boot scenes: the start scene that picks the retina begin scene or the other, and the begin
// scenes holding the kept client with its Crystal component.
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
		GameObject client = Make.Object("Mivolor_Client");
		client.AddComponent<CrystalUnityBasic>();
		client.AddComponent<Mivolor_Client>();
		Make.Object<Mivolor_Begin>("Mivolor_Begin").retina = retina;
	}
}
