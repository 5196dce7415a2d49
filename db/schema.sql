CREATE TABLE IF NOT EXISTS AlgoExchangeTime (
    nMarketSegmentId INT NOT NULL,
    nStartTime INT NOT NULL,
    nEndTime INT NOT NULL
);
DROP PROCEDURE IF EXISTS stp_AlgoExchangeTime;
CREATE PROCEDURE stp_AlgoExchangeTime()
    SELECT nMarketSegmentId, nStartTime, nEndTime FROM AlgoExchangeTime;
