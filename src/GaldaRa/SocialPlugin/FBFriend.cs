/*
 * Stores a friend id and a first name cut from the full name at the first space; ToString joins
 * them as firstName_id.
 */
using UnityEngine;

namespace GaldaRa.SocialPlugin
{
    public struct FBFriend
    {
        public string id;
        public string firstName;
        public FBFriend(string id, string fullName)
        {
            this.id = id;
            this.firstName = fullName.Split(' ')[0];
        }

        public override string ToString()
        {
            return firstName + "_" + id;
        }
    }
}
