/*
 * An empty class with no members, fields or behavior of its own.
 */
using Yodo1.MAS;

public class Yodo1U3dAdvertForIOS
{
}
