/// <summary>
/// Where the four fog strips start, local to the water.
/// </summary>
public class FogPositionsXML {
    public Vector3XML upperFogPosition = new Vector3XML();
    public Vector3XML bottomFogPosition = new Vector3XML();
    public Vector3XML leftFogPosition = new Vector3XML();
    public Vector3XML rightFogPosition = new Vector3XML();

    public FogPositionsXML() {
    }
}
