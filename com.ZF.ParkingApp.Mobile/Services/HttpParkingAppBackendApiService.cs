/*
 * Fetches parking areas, points of interest, attachments, hourly statistics and version status
 * from the backend over HTTP GET and turns the JSON into app entities. Each method follows the
 * same path: it requests a path relative to the base address and throws on a failed status, using
 * the response body as the message. It then deserializes the body into transfer objects with
 * Newtonsoft.Json and hands them to the injected mapper to get entities. One HttpClient is built
 * in the constructor and reused by every call.
 */
using com.ZF.ParkingApp.DataTransferObjects;
using com.ZF.ParkingApp.Mobile.Entities;
using com.ZF.ParkingApp.Mobile.Interfaces;

namespace com.ZF.ParkingApp.Mobile.Services
{
    public class HttpParkingAppBackendApiService : IParkingAppBackend
    {
        private readonly IUserConfiguration _configuration;
        private readonly IObjectMapper _mapper;

        /// <summary>
        /// Created once per service instance with a fixed BaseAddress, so a later change to the
        /// configured backend URL only takes effect in a new service instance.
        /// </summary>
        private readonly HttpClient _client;

        public HttpParkingAppBackendApiService(IUserConfiguration configuration, IObjectMapper mapper)
        {
            _configuration = configuration;
            _mapper = mapper;
            // new Uri throws UriFormatException if the configured URL is not an absolute URI, so a
            // bad stored value fails here rather than at the first request.
            _client = new HttpClient
            {
                BaseAddress = new Uri(_configuration.BackendUrl)
            };
        }

        public async Task<IEnumerable<ParkingArea>> GetAllParkingAreas()
        {
            using var response = await _client.GetAsync($"/ParkingArea/all");

            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                // The error body, not the status code, becomes the exception message; an empty
                // body gives an empty message.
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var dtos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParkingAreaDto>>(await response.Content.ReadAsStringAsync());

            // The mapper copies the DTO list into entities by matching JSON property names; a
            // response body of null deserializes to null and maps to null.
            return _mapper.MapObject<IEnumerable<ParkingArea>>(dtos);
        }

        public async Task<IEnumerable<Poi>> GetAllPointOfInterests()
        {
            using var response = await _client.GetAsync($"/Poi/all");

            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var dtos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PoiDto>>(await response.Content.ReadAsStringAsync());

            return _mapper.MapObject<IEnumerable<Poi>>(dtos);
        }

        public async Task<ParkingAreaAttachment> GetAttachmentById(Guid attachmentId)
        {
            // The id sits in the path, written with hyphens in the default Guid format.
            using var response = await _client.GetAsync($"/Attachment/{attachmentId}");

            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var attachmentDto = Newtonsoft.Json.JsonConvert.DeserializeObject<ParkingAreaAttachmentDto>(await response.Content.ReadAsStringAsync());

            return _mapper.MapObject<ParkingAreaAttachment>(attachmentDto);
        }

        public async Task<ParkingArea> GetParkingAreaById(Guid ParkingAreaid)
        {
            // Unlike the attachment lookup, the id travels as the guid query parameter.
            using var response = await _client.GetAsync($"/ParkingArea?guid={ParkingAreaid}");
            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<ParkingAreaDto>(await response.Content.ReadAsStringAsync());
            return _mapper.MapObject<ParkingArea>(dto);
        }

        public async Task<IEnumerable<ParkingAreaStatistic>> GetParkingAreaStatisticById(Guid ParkingAreaid, int dayOfWeek)
        {
            // dayOfWeek is sent as its plain integer without a range check, so the caller must
            // supply whatever numbering the backend expects.
            using var response = await _client.GetAsync($"/ParkingArea/statistics?parkingAreaId={ParkingAreaid}&dayOfWeek={dayOfWeek}");

            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var dtos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ParkingAreaStatisticDto>>(await response.Content.ReadAsStringAsync());

            return _mapper.MapObject<IEnumerable<ParkingAreaStatistic>>(dtos);
        }


        public async Task<VersionInfo> GetVersionInfo(string version)
        {
            // The version text is placed into the path as given.
            using var response = await _client.GetAsync($"/Version/{version}");

            if (response == null)
            {
                throw new Exception("Null response");
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(await response.Content.ReadAsStringAsync());
            }

            var dto = Newtonsoft.Json.JsonConvert.DeserializeObject<VersionDto>(await response.Content.ReadAsStringAsync());
            return _mapper.MapObject<VersionInfo>(dto);
        }
    }
}
