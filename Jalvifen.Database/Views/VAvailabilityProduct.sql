-- A product with its name, thumbnail and description under the derived model's names, and the code of each month's availability.
CREATE VIEW VAvailabilityProduct AS
SELECT P.*, P.Thumbnail AS ProductThumbnail, P.Name AS ProductName, P.CommonName AS ProductCommonName, P.Description AS ProductDescription,
    Jan.Code AS AvailabilityTypeCodeJan,
    Feb.Code AS AvailabilityTypeCodeFeb,
    Mar.Code AS AvailabilityTypeCodeMar,
    Apr.Code AS AvailabilityTypeCodeApr,
    May.Code AS AvailabilityTypeCodeMay,
    Jun.Code AS AvailabilityTypeCodeJun,
    Jul.Code AS AvailabilityTypeCodeJul,
    Aug.Code AS AvailabilityTypeCodeAug,
    Sep.Code AS AvailabilityTypeCodeSep,
    Oct.Code AS AvailabilityTypeCodeOct,
    Nov.Code AS AvailabilityTypeCodeNov,
    Dec.Code AS AvailabilityTypeCodeDec
FROM ProductModel P
    LEFT JOIN AvailabilityTypeModel Jan ON Jan.Id = P.AvailabilityTypeIdJan
    LEFT JOIN AvailabilityTypeModel Feb ON Feb.Id = P.AvailabilityTypeIdFeb
    LEFT JOIN AvailabilityTypeModel Mar ON Mar.Id = P.AvailabilityTypeIdMar
    LEFT JOIN AvailabilityTypeModel Apr ON Apr.Id = P.AvailabilityTypeIdApr
    LEFT JOIN AvailabilityTypeModel May ON May.Id = P.AvailabilityTypeIdMay
    LEFT JOIN AvailabilityTypeModel Jun ON Jun.Id = P.AvailabilityTypeIdJun
    LEFT JOIN AvailabilityTypeModel Jul ON Jul.Id = P.AvailabilityTypeIdJul
    LEFT JOIN AvailabilityTypeModel Aug ON Aug.Id = P.AvailabilityTypeIdAug
    LEFT JOIN AvailabilityTypeModel Sep ON Sep.Id = P.AvailabilityTypeIdSep
    LEFT JOIN AvailabilityTypeModel Oct ON Oct.Id = P.AvailabilityTypeIdOct
    LEFT JOIN AvailabilityTypeModel Nov ON Nov.Id = P.AvailabilityTypeIdNov
    LEFT JOIN AvailabilityTypeModel Dec ON Dec.Id = P.AvailabilityTypeIdDec
