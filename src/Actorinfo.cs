/*
 * Pairs a name with a serial; ToString returns only the name.
 */
namespace Registration_System_class
{
    public class Actorinfo
    {
        public string ActorName;
        public string Actorserial;
        public override string ToString()
        {
            return ActorName;
        }
    }
}
