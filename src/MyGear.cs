/// <summary>
/// The gear shown by ODS_CustomInput_UI, in driving order from reverse through neutral to fifth.
/// </summary>
public enum MyGear
{
    R = -1,
    N,
    G1,
    G2,
    G3,
    G4,
    G5,
}
