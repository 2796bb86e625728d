namespace ElteVan.Domain.Services.Contracts.V2 {
    /**
     * This enumeration indicates the various level of of messages that can be output in the Client API's log. The log level is configured locally
     * and consequently changed messaged to various yet valuable levels.
     *
     * @since 4.0.0
     */
    public enum LogLevel {

        /**
         * No message in the log, no output to system.
         *
         * @since 4.0.0
         */
        None,

        /**
         * Basic level of log messages. Relevant messages to administration and basic developer should be shown at this level.
         *
         * @since 4.0.0
         */
        Normal,

        /**
         * Higher learning of messages, additional runtime information is also shown in the log.
         *
         * @since 4.0.0
         */
        High
    }

}
