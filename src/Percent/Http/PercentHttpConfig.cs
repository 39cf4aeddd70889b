namespace Percent.Http
{
    /*
     * @class PercentHttpConfig
     * @brief Percent.Http module dependent configuration datas.
     * @details Percent.Http module의 서버 주소, 엔드포인트 경로 등 설정 값.
     */
    public class PercentHttpConfig
    {
        /// <summary>
        /// HOST has no trailing slash and the GET_REQ_ paths start with one, so they join directly.
        /// Segment values repeat across groups: "i" serves identifier, install and image, and "p"
        /// serves price, payment and playable. A segment is only meaningful by its position in the
        /// path. These are static readonly, not const, so they cannot be switch case labels.
        /// </summary>
        internal static readonly string HOST = System.Environment.GetEnvironmentVariable("PERCENT_HOST") ?? "https://api.studio.example";
        /// <summary>
        /// Separators for assembling URLs. For example, GET_REQ_V3, SLASH and
        /// REQ_RESOURCE_PROMOTION_TYPE_VIDEO concatenate to "/v3/v", and QUERY_STRING,
        /// REQ_RESOURCE_ID, EQUAL and a value then append a query.
        /// </summary>
        internal static readonly string SLASH = "/";
        internal static readonly string QUERY_STRING = "?";
        internal static readonly string EQUAL = "=";
        internal static readonly string COMMA = ",";
        internal static readonly string AND = "&";

        // REQUEST

        /**
         * @var  GET_REQ_LOG
         * @brief 통계 데이터 전송 요청 설정 값.
         */
        internal static readonly string GET_REQ_LOG = "/v3/l";

        /**
         * @var  GET_REQ_V3
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값.
         */
        internal static readonly string GET_REQ_V3 = "/v3";

        /**
         * @var  REQ_RESOURCE_LOG
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_LOG = "l";

        /**
         * @var  REQ_RESOURCE_IDENTIFIER
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_IDENTIFIER = "i";

        /**
         * @var  REQ_RESOURCE_REFERRER
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_REFERRER = "r";

        /**
         * @var  REQ_RESOURCE_INSTALL
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_INSTALL = "i";

        /**
         * @var  REQ_RESOURCE_ACCESS
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_ACCESS = "a";

        /**
         * @var  REQ_RESOURCE_AD
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_AD = "ad";

        /**
         * @var  REQ_RESOURCE_CLICK
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_CLICK = "c";

        /**
         * @var  REQ_RESOURCE_EXPOSE
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_EXPOSE = "e";

        /**
         * @var  REQ_RESOURCE_PRICE
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PRICE = "p";

        /**
         * @var  REQ_RESOURCE_PAYMENT
         * @brief 통계 데이터 전송 요청 설정 - 요청의 상세 분류에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PAYMENT = "p";

        /**
         * @var  REQ_RESOURCE_ID
         * @brief 통계 데이터 전송 요청 설정 - 요청의 식별자 전송을 위한 키값.
         */
        internal static readonly string REQ_RESOURCE_ID = "rid";

        /**
         * @var  REQ_RESOURCE_PROMOTION_TYPE_IMAGE
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값 - 프로모션 타입에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_IMAGE = "i";

        /**
         * @var  REQ_RESOURCE_PROMOTION_TYPE_SLIDE
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값 - 프로모션 타입에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_SLIDE = "s";

        /**
         * @var  REQ_RESOURCE_PROMOTION_TYPE_VIDEO
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값 - 프로모션 타입에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_VIDEO = "v";

        /**
         * @var  REQ_RESOURCE_PROMOTION_TYPE_PLAYABLE
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값 - 프로모션 타입에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_PLAYABLE = "p";

        /**
         * @var  REQ_RESOURCE_PROMOTION_TYPE_BADGE
         * @brief 프로모션 리소스 & 인앱 상품 획득 요청 설정 값 - 프로모션 타입에 따른 엔드포인트 경로값. 
         */
        internal static readonly string REQ_RESOURCE_PROMOTION_TYPE_BADGE = "b";

        /**
         * @var  REQ_RESOURCE_PRIVACY_POLICY
         * @brief 개인정보보호 관련 문서 요청 엔드포인트 설정값 
         */
        internal static readonly string REQ_RESOURCE_PRIVACY_POLICY = "privacyPolicy";

        // RESPONSE.
        internal static readonly string RES_STATUS = "STATUS";

        /// <summary>
        /// Spelled as the standard HTTP Location header name, including its casing.
        /// </summary>
        internal static readonly string RES_LOCATION = "Location";

        internal static readonly string RES_PARAM_BADGE_POOL = "badgePool";

        internal static readonly string RES_PARAM_GAME_ID = "gameId";

        internal static readonly string RES_PARAM_ICON_URL = "iconUrl";

        internal static readonly string RES_PARAM_STORE_URL = "storeUrl";

        internal static readonly string RES_PARAM_CROSSPROMOTION_DATA = "cp";

        internal static readonly string RES_PARAM_CROSSPROMOTION_TYPE = "type";

        internal static readonly string RES_PARAM_RESOURCE_URL = "resourceUrls";

        internal static readonly string RES_PARAM_INTERSTITIAL_INTERVAL = "interstitialInterval";

        internal static readonly string RES_PARAM_EXTRA_DATA = "extraData";

        /// <summary>
        /// Same text as REQ_RESOURCE_ID, so the request and response keys stay identical only while
        /// both are edited together.
        /// </summary>
        internal static readonly string RES_PARAM_RID = "rid";

        /// <summary>
        /// Two-letter key "cc" rather than a camelCase word like its neighbours.
        /// </summary>
        internal static readonly string RES_PARAM_COUNTRY_CODE = "cc";

        internal static readonly string RES_PARAM_PRIVACY_POLICY_VERSION = "version";
    }
}
