using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        /// <summary>
        /// Gender of the user is unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Gender of the user is male.
        /// </summary>
        Male,
        /// <summary>
        /// Gender of the user is female.
        /// </summary>
        Female
    }
}
