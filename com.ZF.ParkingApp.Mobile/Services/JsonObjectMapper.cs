/*
 * Converts between types by a JSON round trip, matching properties by name; a null source returns
 * the target type's default.
 */
using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Services
{
    public class JsonObjectMapper : IObjectMapper
    {
        public T MapObject<T>(object sourceValue)
        {
            if (sourceValue == null)
            {
                return default;
            }

            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(sourceValue));
        }
    }
}
