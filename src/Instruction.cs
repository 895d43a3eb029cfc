/// <summary>
/// A serializable entry holding only an instruction ID, as the level builder fills it.
/// </summary>
[System.Serializable]
public class Instruction
{
    public string instructionID;
}
